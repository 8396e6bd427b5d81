using System;
using UnityEngine;

namespace LantaRa.InputSystem
{
    /// <summary>
    /// Calls the handlers registered for an input state, input type and command with the input's
    /// position and pointer id.
    /// </summary>
    public class InputDispatcher : MonoBehaviour
    {
        #region Methods
        public void RegisterTo(eInputState eState, eInputType eType, eInputCommand eCommand, Action<Vector3, int> oHandler)
        {
        }

        public void DeregisterTo(eInputState eState, eInputType eType, eInputCommand eCommand, Action<Vector3, int> oHandler)
        {
        }

        /// <summary>
        /// Sets the input state whose handlers are called from now on.
        /// </summary>
        public void UpdateState(eInputState eState)
        {
        }
        #endregion
    }
}
