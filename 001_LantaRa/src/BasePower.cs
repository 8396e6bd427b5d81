/// <summary>
/// Base of the god-state powers (rain, rift, earth rotation): whether the power is owned and in use.
/// </summary>
public class BasePower : GameComponent
{
    #region Variables
    protected bool m_bActive;
    protected bool m_bAvailable;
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
