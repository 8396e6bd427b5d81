using UnityEngine;

/// <summary>
/// A place on the level where the tramp comes back after dying, once it has passed there.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
}
