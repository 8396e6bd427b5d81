using System.Collections.Generic;
using UnityEngine;

namespace LantaRa.InputSystem
{
    /// <summary>
    /// Calls the handlers registered for an input state, input type and command with the input's
    /// position and pointer id. Only the handlers of the current state are called.
    /// </summary>
    public class InputDispatcher : MonoBehaviour
    {
        #region Variables
        /// <summary>
        /// Handlers per state, type and command, in registration order; a handler registered twice is called twice.
        /// </summary>
        private Dictionary<int, List<InputEventHandler>> m_dicHandlers = new Dictionary<int, List<InputEventHandler>>();

        private eInputState m_eInputState = eInputState.NOSTATE;

        private int m_iDispatchCount;
        #endregion

        #region Methods
        public void RegisterTo(eInputState eState, eInputType eType, eInputCommand eCommand, InputEventHandler oHandler)
        {
            int iKey = GetKey(eState, eType, eCommand);
            List<InputEventHandler> aoHandlers;
            if (!m_dicHandlers.TryGetValue(iKey, out aoHandlers))
            {
                aoHandlers = new List<InputEventHandler>();
                m_dicHandlers.Add(iKey, aoHandlers);
            }
            aoHandlers.Add(oHandler);
        }

        /// <summary>
        /// Removes one registration of the handler; a handler not registered is ignored.
        /// </summary>
        public void DeregisterTo(eInputState eState, eInputType eType, eInputCommand eCommand, InputEventHandler oHandler)
        {
            List<InputEventHandler> aoHandlers;
            if (m_dicHandlers.TryGetValue(GetKey(eState, eType, eCommand), out aoHandlers))
            {
                aoHandlers.Remove(oHandler);
            }
        }

        /// <summary>
        /// Sets the input state whose handlers are called from now on.
        /// </summary>
        public void UpdateState(eInputState eState)
        {
            m_eInputState = eState;
        }

        /// <summary>
        /// Calls the current state's handlers of the type and command; the input types send what they recognise here.
        /// A handler may register or deregister while being called: the call goes to the handlers registered before.
        /// </summary>
        public void Dispatch(eInputType eType, eInputCommand eCommand, Vector3 v3Point, int iID)
        {
            m_iDispatchCount++;
            List<InputEventHandler> aoHandlers;
            if (m_dicHandlers.TryGetValue(GetKey(m_eInputState, eType, eCommand), out aoHandlers) && aoHandlers.Count > 0)
            {
                InputEventHandler[] aoCalled = aoHandlers.ToArray();
                for (int i = 0; i < aoCalled.Length; i++)
                {
                    aoCalled[i](v3Point, iID);
                }
            }
        }

        private static int GetKey(eInputState eState, eInputType eType, eInputCommand eCommand)
        {
            return ((int)eState + 1) * 10000 + ((int)eType + 1) * 100 + ((int)eCommand + 1);
        }
        #endregion

        #region Properties
        /// <summary>
        /// How many inputs were sent so far (handled or not); the input module compares it to tell which controller
        /// was used.
        /// </summary>
        public int DispatchCount
        {
            get { return m_iDispatchCount; }
        }
        #endregion
    }
}
