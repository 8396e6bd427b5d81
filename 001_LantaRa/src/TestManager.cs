using LantaRa.InputSystem;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the test scene by switching the InputManager between HUMANSTATE and GODSTATE so callbacks
/// registered for each state can be observed in turn.
/// </summary>
public class TestManager : MonoBehaviour
{
    #region Methods
    private InputManager m_oInputManager;
    /// <summary>
    /// Get the input manager and start the coroutine
    /// </summary>
    void Awake()
    {
        // Resolved in Awake before the coroutine starts; without an InputManager the first
        // SetInputState call throws.
        m_oInputManager = FindObjectOfType<InputManager>();

        // Iniciar corrutina
        StartCoroutine(ChangeState());
    }

    /// <summary>
    /// Coroutine to change the state
    /// </summary>
    /// <returns>Nothing</returns>
    IEnumerator ChangeState()
    {
        // Runs for the lifetime of this component; Unity stops the coroutine when the object is
        // disabled or destroyed.
        while (true)
        {
            Debug.Log("TestManager - HUMANSTATE");
            m_oInputManager.SetInputState(eInputState.HUMANSTATE);

            // A full cycle is 12 seconds: six in HUMANSTATE, then six in GODSTATE.
            yield return new WaitForSeconds(6.0f);

            Debug.Log("TestManager - GODSTATE");
            m_oInputManager.SetInputState(eInputState.GODSTATE);

            yield return new WaitForSeconds(6.0f);
        }
    }
    #endregion
}
