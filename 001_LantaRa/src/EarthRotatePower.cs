using UnityEngine;

/// <summary>
/// The god-state power that turns the world about Z, driven by its EarthRotateBase inputs (keys,
/// right stick, two-finger twist): the first working input with a new angle this frame sets it.
/// </summary>
public class EarthRotatePower : BasePower
{
    #region Variables
    /// <summary>
    /// The world that turns.
    /// </summary>
    [SerializeField]
    private Transform m_trWorld;

    [SerializeField]
    private EarthRotateBase[] m_aoInputs;

    /// <summary>
    /// The twist must not turn the world while the sun is being dragged or aimed.
    /// </summary>
    [SerializeField]
    private Sun m_oSun;

    private float m_fZRotation;
    #endregion

    #region Monobehaviour events
    protected override void Start()
    {
        base.Start();
        m_fZRotation = m_trWorld.localEulerAngles.z;
        ResetInputs();
    }

    protected override void Update()
    {
        base.Update();

        if (m_bActive && !Paused)
        {
            for (int i = 0; i < m_aoInputs.Length; i++)
            {
                float fZAngle;
                if (m_aoInputs[i].IsEarthRotateWorking() && m_aoInputs[i].GetCurrentZRotation(m_fZRotation, out fZAngle))
                {
                    m_fZRotation = fZAngle;
                    Vector3 v3Angles = m_trWorld.localEulerAngles;
                    v3Angles.z = m_fZRotation;
                    m_trWorld.localEulerAngles = v3Angles;
                    break;
                }
            }
        }
    }
    #endregion

    #region Delegate Functions
    protected override void GodModeStarted()
    {
        base.GodModeStarted();

        if (m_bActive)
        {
            for (int i = 0; i < m_aoInputs.Length; i++)
            {
                m_aoInputs[i].EnableComponent();
            }
        }
    }

    protected override void GodModeFinished()
    {
        if (m_bActive)
        {
            for (int i = 0; i < m_aoInputs.Length; i++)
            {
                m_aoInputs[i].DisableComponent();
            }
            ResetInputs();
        }

        base.GodModeFinished();
    }
    #endregion

    #region Methods
    /// <summary>
    /// True while one of the inputs is turning the world.
    /// </summary>
    public bool IsEarthRotatePowerWorking()
    {
        if (m_bActive)
        {
            for (int i = 0; i < m_aoInputs.Length; i++)
            {
                if (m_aoInputs[i].IsEarthRotateWorking())
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True when neither the sun nor the moon is being handled, so the world may be turned. Of the
    /// two only the sun is ever held (dragged or aimed); the moon is not.
    /// </summary>
    public bool CheckSunAndMoon()
    {
        return m_oSun == null || (!m_oSun.Selected && !m_oSun.SunCanRotate);
    }

    /// <summary>
    /// Takes the world's angle again, once a puzzle's reset has put the world back.
    /// </summary>
    public override void ResetComponent()
    {
        base.ResetComponent();
        m_fZRotation = m_trWorld.localEulerAngles.z;
    }

    private void ResetInputs()
    {
        for (int i = 0; i < m_aoInputs.Length; i++)
        {
            m_aoInputs[i].Reset();
        }
    }
    #endregion
}
