using UnityEngine;

/// <summary>
/// A level cinematic, started by the GameManager.
/// </summary>
public class Cinematic : MonoBehaviour
{
    #region Methods
    public void StartCinematic()
    {
    }
    #endregion
}
