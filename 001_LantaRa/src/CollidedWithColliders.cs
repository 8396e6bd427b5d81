using System;
using UnityEngine;

/// <summary>
/// Tells when its object starts and stops touching other colliders.
/// </summary>
public class CollidedWithColliders : MonoBehaviour
{
    #region Events
    public event Action OnCollidedWithCollidersEnter;
    public event Action OnCollidedWithCollidersExit;
    #endregion
}
