/*
 * Turns the mouse buttons that the commands use into numbered pointers.
 * SetInputDispatcherAndSettings keeps only the Mouse0 to Mouse6 key codes from the commands and
 * must run before the other methods, because it builds the arrays they loop over. Each frame,
 * UpdateExtraData must come before Process: it reads every button, refreshes the slot of each
 * button in use and records that use in m_abUsedKey. Process then reads those flags to run the
 * input types only for those slots.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LantaRa.InputSystem
{
    /// <summary>
    /// Mouse controller: the mouse buttons whose key codes (Mouse0 to Mouse6) the commands use, each as a pointer
    /// with the button's number as id, at the mouse position.
    /// </summary>
    public class MouseInputController : BaseInputController
    {
        #region Variables
        private Commands m_oCommands;
        private KeyCode[] m_aeMouseKeyCodeUsed;
        private bool[] m_abUsedKey;
        #endregion

        #region Methods
        public override void SetInputDispatcherAndSettings(InputDispatcher oInputDispatcher, Settings oSettings, Commands oCommands)
        {
            base.SetInputDispatcherAndSettings(oInputDispatcher, oSettings, oCommands);
            m_oCommands = oCommands;
            KeyCode[] aeKeyCodeUsed = m_oCommands.GetAllKeyCodeUsed();
            List<KeyCode> alMouseKeyCodeUsed = new List<KeyCode>();
            for (int i = 0; i < aeKeyCodeUsed.Length; i++)
            {
                if (aeKeyCodeUsed[i] >= KeyCode.Mouse0 && aeKeyCodeUsed[i] <= KeyCode.Mouse6)
                {
                    alMouseKeyCodeUsed.Add(aeKeyCodeUsed[i]);
                }
            }
            m_aeMouseKeyCodeUsed = alMouseKeyCodeUsed.ToArray();
            m_abUsedKey = new bool[m_aeMouseKeyCodeUsed.Length];
        }

        public override void UpdateExtraData()
        {
            Vector3 v3Position = Input.mousePosition;
            for (int i = 0; i < m_aeMouseKeyCodeUsed.Length; i++)
            {
                KeyCode eKeyCode = m_aeMouseKeyCodeUsed[i];
                // A button's number is its pointer id, so Mouse2 gives slot 2.
                int iID = eKeyCode - KeyCode.Mouse0;
                bool bDown = Input.GetKeyDown(eKeyCode);
                bool bUp = Input.GetKeyUp(eKeyCode);
                // A button counts as in use in the frame it goes down, while it is held and in the
                // frame it comes up, so its release still reaches the input types.
                m_abUsedKey[i] = bDown || bUp || Input.GetKey(eKeyCode);
                if (m_abUsedKey[i])
                {
                    m_aoPointExtraData[iID].Update(bUp, bDown, v3Position, iID, m_oCommands.GetCommandsMapped(eKeyCode));
                }
                // The module gets every tracked button's position each frame, pressed or not; the
                // press position is reset only on the down frame.
                PlatformPointerInputModule.SetPointerPosition(iID, v3Position, bDown);
            }
        }

        public override void Process()
        {
            for (int i = 0; i < m_aeMouseKeyCodeUsed.Length; i++)
            {
                if (m_abUsedKey[i])
                {
                    ProcessInputTypes(m_aeMouseKeyCodeUsed[i] - KeyCode.Mouse0);
                }
            }
        }
        #endregion

        #region Propierties
        public override eInputController InputController { get { return eInputController.MOUSE; } }
        #endregion
    }
}
