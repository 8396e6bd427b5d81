using System;
using UnityEngine;

/// <summary>
/// Calls back once a time has passed.
/// </summary>
public class Timer : MonoBehaviour
{
    #region Methods
    /// <summary>
    /// Calls oCallback after fTime seconds.
    /// </summary>
    public void Start(float fTime, Action oCallback)
    {
    }

    public void Start(float fTime, Action oCallback, bool bFlag)
    {
    }

    /// <summary>
    /// Drops the running wait; its callback is not called.
    /// </summary>
    public void Discard()
    {
    }
    #endregion

    #region Properties
    public bool IsRunning
    {
        get { return false; }
    }
    #endregion
}
