using LantaRa.InputSystem;

/// <summary>
/// Base of the earth-rotation inputs (keys, stick, two-finger twist): each turns its input into a
/// new Z angle for the world. The EarthRotatePower enables, reads and resets them.
/// </summary>
public abstract class EarthRotateBase : BaseComponent
{
    #region Variables
    protected InputManager m_oInputManager;
    protected EarthRotatePower m_oEarthRotatePower;
    #endregion

    #region Monobehaviour events
    protected override void Awake()
    {
        base.Awake();
        m_oInputManager = InputSystem;
        m_oEarthRotatePower = GPManager.EarthRotatePower;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Starts listening to its input (god state).
    /// </summary>
    public abstract void EnableComponent();

    public abstract void DisableComponent();

    /// <summary>
    /// True while this input is turning the world.
    /// </summary>
    public abstract bool IsEarthRotateWorking();

    /// <summary>
    /// Gives the new Z angle from the current one; false when this input has none this frame.
    /// </summary>
    public abstract bool GetCurrentZRotation(float fZCurrentAngle, out float fZAngle);

    /// <summary>
    /// Forgets the input held so far.
    /// </summary>
    public abstract void Reset();
    #endregion
}
