/*
 * Turns the engine's touches into pointer data, one pointer per finger id, each carrying the
 * commands mapped to Mouse0. SetPlatformPointerInputModule must run before UpdateExtraData,
 * because it sizes the arrays that bound which finger ids are read. UpdateExtraData marks each
 * finger that started, moved or ended, and Process hands those ids to ProcessInputTypes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LantaRa.InputSystem
{
    /// <summary>
    /// Touch controller: each finger as a pointer with its finger id, giving the commands of the primary mouse button
    /// (Mouse0). A finger starts when it first appears and ends when it is gone or reported ended.
    /// </summary>
    public class TouchInputController : BaseInputController
    {
        #region Variables
        /// <summary>
        /// Empty when no command uses Mouse0; fingers then still move their pointers but carry no
        /// commands.
        /// </summary>
        private eInputCommand[] m_aeTouchCommands;
        /// <summary>
        /// True for each finger that was touching when the last UpdateExtraData finished.
        /// </summary>
        private bool[] m_abDown;
        /// <summary>
        /// Set when a finger got new data this frame; Process clears it.
        /// </summary>
        private bool[] m_abUsed;
        #endregion

        #region Methods
        public override void SetInputDispatcherAndSettings(InputDispatcher oInputDispatcher, Settings oSettings, Commands oCommands)
        {
            base.SetInputDispatcherAndSettings(oInputDispatcher, oSettings, oCommands);
            List<KeyCode> alKeyCodeUsed = new List<KeyCode>(oCommands.GetAllKeyCodeUsed());
            m_aeTouchCommands = alKeyCodeUsed.Contains(KeyCode.Mouse0) ? oCommands.GetCommandsMapped(KeyCode.Mouse0) : new eInputCommand[0];
        }

        public override void SetPlatformPointerInputModule(PlatformPointerInputModule oPlatformPointerInputModule)
        {
            base.SetPlatformPointerInputModule(oPlatformPointerInputModule);
            m_abDown = new bool[oPlatformPointerInputModule.PointerCount];
            m_abUsed = new bool[oPlatformPointerInputModule.PointerCount];
        }

        public override void UpdateExtraData()
        {
            bool[] abTouching = new bool[m_abDown.Length];
            Touch[] aoTouches = Input.touches;
            for (int i = 0; i < aoTouches.Length; i++)
            {
                int iID = aoTouches[i].fingerId;
                if (iID < 0 || iID >= m_abDown.Length)
                {
                    continue;
                }
                Vector3 v3Position = aoTouches[i].position;
                bool bEnded = aoTouches[i].phase == TouchPhase.Ended || aoTouches[i].phase == TouchPhase.Canceled;
                // An end for a finger that was never seen down is dropped, so no finger ends
                // without first starting.
                if (bEnded && !m_abDown[iID])
                {
                    continue;
                }
                abTouching[iID] = !bEnded;
                // The second argument is true only on the finger's first frame down.
                m_aoPointExtraData[iID].Update(bEnded, !m_abDown[iID], v3Position, iID, m_aeTouchCommands);
                PlatformPointerInputModule.SetPointerPosition(iID, v3Position, !m_abDown[iID]);
                m_abUsed[iID] = true;
            }
            for (int iID = 0; iID < m_abDown.Length; iID++)
            {
                // Example: finger 2 was down last frame and is absent from Input.touches now, so
                // it is ended here. A finger that reported Ended this frame is already marked
                // used, so it is not ended twice.
                if (m_abDown[iID] && !abTouching[iID] && !m_abUsed[iID])
                {
                    // Gone without an ended phase: it ends where it was last.
                    m_aoPointExtraData[iID].Update(true, false, m_aoPointExtraData[iID].LastScreenPosition, iID, m_aeTouchCommands);
                    m_abUsed[iID] = true;
                }
                m_abDown[iID] = abTouching[iID];
            }
        }

        public override void Process()
        {
            for (int iID = 0; iID < m_abUsed.Length; iID++)
            {
                if (m_abUsed[iID])
                {
                    m_abUsed[iID] = false;
                    ProcessInputTypes(iID);
                }
            }
        }
        #endregion

        #region Propierties
        public override eInputController InputController { get { return eInputController.TOUCH; } }
        #endregion
    }
}
