using System;
using UnityEngine;
using LantaRa.InputSystem;

/// <summary>
/// Switches the game between the human state and the god state, and tells when each begins.
/// </summary>
public class MaskManager : MonoBehaviour
{
    #region Events
    public event Action OnGodModeStarted;
    public event Action OnGodModeFinished;
    #endregion

    #region Variables
    /// <summary>
    /// Found in the scene when not set, as BaseComponent does.
    /// </summary>
    [SerializeField]
    private Keeper m_oKeeper;

    private bool m_bGodState = false;
    #endregion

    #region Unity Methods
    private void Awake()
    {
        if (m_oKeeper == null)
        {
            m_oKeeper = FindObjectOfType<Keeper>();
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Puts on the mask: input goes to the god state commands, then every listener is told.
    /// Does nothing when already in the god state.
    /// </summary>
    public void StartGodMode()
    {
        if (m_bGodState)
        {
            return;
        }

        m_bGodState = true;
        m_oKeeper.InputSystem.SetInputState(eInputState.GODSTATE);

        if (OnGodModeStarted != null)
        {
            OnGodModeStarted();
        }
    }

    /// <summary>
    /// Takes the mask off: back to the human state commands, then every listener is told. Does
    /// nothing in the human state.
    /// </summary>
    public void FinishGodMode()
    {
        if (!m_bGodState)
        {
            return;
        }

        m_bGodState = false;
        m_oKeeper.InputSystem.SetInputState(eInputState.HUMANSTATE);

        if (OnGodModeFinished != null)
        {
            OnGodModeFinished();
        }
    }
    #endregion

    #region Properties
    public bool IsInGodState
    {
        get { return m_bGodState; }
    }
    #endregion
}
