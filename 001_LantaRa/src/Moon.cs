using System;
using UnityEngine;

/// <summary>
/// The moon: shown and hidden, and going through its phases. The celestial power shows it, hides it
/// and sets its phase; the moon tells its listeners (the moon platform, the statistics).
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

    #region Variables
    [SerializeField]
    private bool m_bVisible;

    [SerializeField]
    private eMoonPhase m_eCurrentPhase = eMoonPhase.NEW;
    #endregion

    #region Methods
    public void Show()
    {
        if (!m_bVisible)
        {
            m_bVisible = true;
            if (OnMoonShow != null) OnMoonShow();
        }
    }

    public void Hide()
    {
        if (m_bVisible)
        {
            m_bVisible = false;
            if (OnMoonHide != null) OnMoonHide();
        }
    }

    /// <summary>
    /// Tells the listeners only when the phase changes.
    /// </summary>
    public void SetPhase(eMoonPhase ePhase)
    {
        if (ePhase != m_eCurrentPhase)
        {
            m_eCurrentPhase = ePhase;
            if (OnPhaseChanged != null) OnPhaseChanged(m_eCurrentPhase);
        }
    }
    #endregion

    #region Properties
    public bool IsVisible
    {
        get { return m_bVisible; }
    }

    public eMoonPhase CurrentPhase
    {
        get { return m_eCurrentPhase; }
    }
    #endregion
}
