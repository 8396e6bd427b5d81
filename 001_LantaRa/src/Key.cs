using System;
using UnityEngine;

/// <summary>
/// A key of the level that the tramp collects.
/// </summary>
public class Key : MonoBehaviour
{
    #region Events
    public event Action OnCollected;
    #endregion

    #region Properties
    public bool IsCollected
    {
        get { return false; }
    }
    #endregion
}
