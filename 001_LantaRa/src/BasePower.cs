using UnityEngine;

/// <summary>
/// Base of the god-state powers (rain, rift, earth rotation): the power is available while the
/// player owns it, and active during the god state when available.
/// </summary>
public class BasePower : GameComponent
{
    #region Variables
    /// <summary>
    /// Which power this is, as owned through the GPowerManager.
    /// </summary>
    [SerializeField]
    private EPower m_ePower;

    protected bool m_bActive;
    protected bool m_bAvailable;
    #endregion

    #region Monobehaviour events
    /// <summary>
    /// Ownership is read at enable time and again each frame, so a power caught during the level is
    /// available from the next god state on.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        m_bAvailable = GPManager.IsPowerOwned(m_ePower);
    }

    protected override void Update()
    {
        base.Update();
        m_bAvailable = GPManager.IsPowerOwned(m_ePower);
    }
    #endregion

    #region Delegate Functions
    protected override void GodModeStarted()
    {
        base.GodModeStarted();
        m_bActive = m_bAvailable;
    }

    protected override void GodModeFinished()
    {
        base.GodModeFinished();
        m_bActive = false;
    }
    #endregion

    #region Properties
    /// <summary>
    /// True when the player may use the power.
    /// </summary>
    public bool Available
    {
        get { return m_bAvailable; }
    }
    #endregion
}
