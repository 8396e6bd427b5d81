using System;
using UnityEngine;

/// <summary>
/// The moon: shown and hidden, and going through its phases.
/// </summary>
public class Moon : MonoBehaviour
{
    #region Internal types
    public enum eMoonPhase
    {
        NEW,
        WAXING,
        FULL,
        WANING
    }
    #endregion

    #region Events
    public event Action OnMoonShow;
    public event Action OnMoonHide;
    public event Action<eMoonPhase> OnPhaseChanged;
    #endregion

    #region Properties
    public bool IsVisible
    {
        get { return false; }
    }

    public eMoonPhase CurrentPhase
    {
        get { return eMoonPhase.NEW; }
    }
    #endregion
}
