using System;
using UnityEngine;

/// <summary>
/// Switches the game between the human state and the god state, and tells when each begins.
/// </summary>
public class MaskManager : MonoBehaviour
{
    #region Events
    public event Action OnGodModeStarted;
    public event Action OnGodModeFinished;
    #endregion

    #region Properties
    public bool IsInGodState
    {
        get { return false; }
    }
    #endregion
}
