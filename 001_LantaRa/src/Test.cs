using LantaRa.InputSystem;
using UnityEngine;

/// <summary>
/// Test scene component that registers the same six callbacks many times with the input dispatcher
/// and records, per callback, the real time of each call so the firing of repeated subscriptions
/// can be compared across the two input states.
/// </summary>
public class Test : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Sets both how many times each callback is registered and the size of every time array; read
    /// in Awake, so changing it at runtime leaves the arrays at their old size.
    /// </summary>
    [SerializeField]
    private int m_iRegisterCount = 10; // en el inspector

    /// <summary>
    /// Each counter counts its callback's calls in the current round (one press makes
    /// m_iRegisterCount of them) and is the next write index into its matching time array; the
    /// call after a full round starts the next round at index 0.
    /// </summary>
    private int m_iCount_TapUpVARIANT1HS; // TapUp primer método de registro en estado humano
    private int m_iCount_TapUpVARIANT2HS; // TapUp segundo método de registro en estado humano
    private int m_iCount_DownHS; // Down en estado humano
    private int m_iCount_TapUpVARIANT1GS; // TapUp primer método de registro en estado GS
    private int m_iCount_TapUpVARIANT2GS; // TapUp segundo método de registro en estado GS
    private int m_iCount_DownGS; // Down en estado GS
    /// <summary>
    /// Sized in Awake to m_iRegisterCount; each array holds the times of its callback's latest
    /// round of calls.
    /// </summary>
    private float[] m_afCallTime_TapUpVARIANT1HS;
    private float[] m_afCallTime_TapUpVARIANT2HS;
    private float[] m_afCallTime_DownHS;
    private float[] m_afCallTime_TapUpVARIANT1GS;
    private float[] m_afCallTime_TapUpVARIANT2GS;
    private float[] m_afCallTime_DownGS;
    private InputManager m_oInputManager;
    #endregion

    #region Methods
    /// <summary>
    /// Get the input manager and create the arrays.
    /// </summary>
    void Awake()
    {
        // Takes whichever InputManager is found first; with none in the scene this is null and
        // OnEnable throws a NullReferenceException.
        m_oInputManager = FindObjectOfType<InputManager>();

        // Arrays are created in Awake, which Unity runs before OnEnable, so they exist before any
        // callback can be registered and fire.
        m_afCallTime_TapUpVARIANT1HS = new float[m_iRegisterCount];
        m_afCallTime_TapUpVARIANT2HS = new float[m_iRegisterCount];
        m_afCallTime_DownHS = new float[m_iRegisterCount];
        m_afCallTime_TapUpVARIANT1GS = new float[m_iRegisterCount];
        m_afCallTime_TapUpVARIANT2GS = new float[m_iRegisterCount];
        m_afCallTime_DownGS = new float[m_iRegisterCount];
    }

    /// <summary>
    /// Register the methods that subscribe the inputs.
    /// </summary>
    void OnEnable()
    {
        // Registers the same delegate m_iRegisterCount times per slot, so a single input can call
        // a callback several times if the dispatcher keeps duplicates; with the default 10 that
        // fills a whole array in one press.
        for (int i = 0; i < m_iRegisterCount; i++)
        {
            // Humano estado
            m_oInputManager.InputDispatcher.RegisterTo(eInputState.HUMANSTATE, eInputType.DOWN, eInputCommand.DOWN, DownHS);
            // The two TAPUP variants share state, type and command; their relative call order,
            // which TapUpVARIANT2HS relies on, is whatever order the dispatcher keeps.
            m_oInputManager.InputDispatcher.RegisterTo(eInputState.HUMANSTATE, eInputType.TAPUP, eInputCommand.UP, TapUpVARIANT1HS);
            // Segundo método probar
            m_oInputManager.InputDispatcher.RegisterTo(eInputState.HUMANSTATE, eInputType.TAPUP, eInputCommand.UP, TapUpVARIANT2HS);

            // Dios estado
            m_oInputManager.InputDispatcher.RegisterTo(eInputState.GODSTATE, eInputType.DOWN, eInputCommand.DOWN, DownGS);
            m_oInputManager.InputDispatcher.RegisterTo(eInputState.GODSTATE, eInputType.TAPUP, eInputCommand.UP, TapUpVARIANT1GS);
            // Segundo método probar
            m_oInputManager.InputDispatcher.RegisterTo(eInputState.GODSTATE, eInputType.TAPUP, eInputCommand.UP, TapUpVARIANT2GS);
        }
    }

    /// <summary>
    /// Deregister the methods that subscribe the inputs.
    /// </summary>
    void OnDisable()
    {
        // Deregisters exactly as many times as OnEnable registered, so repeated enable and disable
        // cycles keep subscriptions balanced as long as m_iRegisterCount is not changed in
        // between.
        for (int i = 0; i < m_iRegisterCount; i++)
        {
            // Humano estado
            m_oInputManager.InputDispatcher.DeregisterTo(eInputState.HUMANSTATE, eInputType.DOWN, eInputCommand.DOWN, DownHS);
            m_oInputManager.InputDispatcher.DeregisterTo(eInputState.HUMANSTATE, eInputType.TAPUP, eInputCommand.UP, TapUpVARIANT1HS);
            // Segundo método probar
            m_oInputManager.InputDispatcher.DeregisterTo(eInputState.HUMANSTATE, eInputType.TAPUP, eInputCommand.UP, TapUpVARIANT2HS);

            // Dios estado
            m_oInputManager.InputDispatcher.DeregisterTo(eInputState.GODSTATE, eInputType.DOWN, eInputCommand.DOWN, DownGS);
            m_oInputManager.InputDispatcher.DeregisterTo(eInputState.GODSTATE, eInputType.TAPUP, eInputCommand.UP, TapUpVARIANT1GS);
            // Segundo método probar
            m_oInputManager.InputDispatcher.DeregisterTo(eInputState.GODSTATE, eInputType.TAPUP, eInputCommand.UP, TapUpVARIANT2GS);
        }
    }

    #region Humano estado

    /// <summary>
    /// Inputs no técnicos en estado humano.
    /// </summary>
    /// <param name="v3Pos">La posición del input</param>
    /// <param name="iID">El ID del input</param>
    void DownHS(Vector3 v3Pos, int iID)
    { 
        m_iCount_DownHS %= m_iRegisterCount;
        // Se guarda el tiempo actual
        m_afCallTime_DownHS[m_iCount_DownHS] = Time.realtimeSinceStartup;
        // Aumentar contador del input correspondiente
        m_iCount_DownHS++;
    }

    /// <summary>
    /// Same recording pattern as DownHS: write the time at the current count, then advance the
    /// count.
    /// </summary>
    void TapUpVARIANT1HS(Vector3 v3Pos, int iID)
    { 
        m_iCount_TapUpVARIANT1HS %= m_iRegisterCount;
        // Se guarda el tiempo actual
        m_afCallTime_TapUpVARIANT1HS[m_iCount_TapUpVARIANT1HS] = Time.realtimeSinceStartup;
        // Aumentar contador del input correspondiente
        m_iCount_TapUpVARIANT1HS++;
    }

    // Segundo método probar
    void TapUpVARIANT2HS(Vector3 v3Pos, int iID)
    {
        m_iCount_TapUpVARIANT2HS %= m_iRegisterCount;
        // Se guarda el tiempo actual
        m_afCallTime_TapUpVARIANT2HS[m_iCount_TapUpVARIANT2HS] = Time.realtimeSinceStartup;
        // Aumentar contador del input correspondiente
        m_iCount_TapUpVARIANT2HS++;

        // Como es el último método en enterarse, primero lo imprimo
        if (m_iCount_DownHS == m_iRegisterCount && m_iCount_TapUpVARIANT1HS == m_iRegisterCount && m_iCount_TapUpVARIANT2HS == m_iRegisterCount
            || m_iCount_DownGS == m_iRegisterCount && m_iCount_TapUpVARIANT1GS == m_iRegisterCount && m_iCount_TapUpVARIANT2GS == m_iRegisterCount) 
        {
            // Se imprimen los tiempos
            PrintTimes();
        }
    }

    #endregion

    #region Dios estado

    /// <summary>
    /// Inputs técnicos en estado dios
    /// </summary>
    /// <param name="v3Pos">La posición del input</param>
    /// <param name="iID">El ID del input</param>
    void DownGS(Vector3 v3Pos, int iID)
    {
        m_iCount_DownGS %= m_iRegisterCount;
        // Se guarda el tiempo actual
        m_afCallTime_DownGS[m_iCount_DownGS] = Time.realtimeSinceStartup;
        // Aumentar contador del input correspondiente
        m_iCount_DownGS++;
    }

    /// <summary>
    /// Same recording pattern as DownGS for the first TAPUP registration in the god state.
    /// </summary>
    void TapUpVARIANT1GS(Vector3 v3Pos, int iID)
    {
        m_iCount_TapUpVARIANT1GS %= m_iRegisterCount;
        // Se guarda el tiempo actual
        m_afCallTime_TapUpVARIANT1GS[m_iCount_TapUpVARIANT1GS] = Time.realtimeSinceStartup;
        // Aumentar contador del input correspondiente
        m_iCount_TapUpVARIANT1GS++;
    }

    // Segundo método probar
    void TapUpVARIANT2GS(Vector3 v3Pos, int iID)
    {
        m_iCount_TapUpVARIANT2GS %= m_iRegisterCount;
        // Se guarda el tiempo actual
        m_afCallTime_TapUpVARIANT2GS[m_iCount_TapUpVARIANT2GS] = Time.realtimeSinceStartup;
        // Aumentar contador del input correspondiente
        m_iCount_TapUpVARIANT2GS++;

        // Como es el último método en enterarse, primero lo imprimo
        if (m_iCount_DownHS == m_iRegisterCount && m_iCount_TapUpVARIANT1HS == m_iRegisterCount && m_iCount_TapUpVARIANT2HS == m_iRegisterCount
            || m_iCount_DownGS == m_iRegisterCount && m_iCount_TapUpVARIANT1GS == m_iRegisterCount && m_iCount_TapUpVARIANT2GS == m_iRegisterCount)
        {
            // Se imprimen los tiempos
            PrintTimes();
        }
    }

    #endregion

    /// <summary>
    /// Mostrar los tiempos
    /// </summary>
    void PrintTimes()
    {
    }
    #endregion
}
