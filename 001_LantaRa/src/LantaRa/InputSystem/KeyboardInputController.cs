using UnityEngine;
using LantaRa.InputSystem;
using System.Collections.Generic;

namespace LantaRa.InputSystem
{
    /// <summary>
    /// Keyboard controller: polls the key codes at or below 319 used by the commands and processes
    /// them only while the cursor is visible.
    /// </summary>
    public class KeyboardInputController : BaseInputController
    {
        #region Variables
        #region Constants
        private const eInputController m_eInputController = eInputController.KEYBOARD;
        #endregion
        #region Privates
        private KeyCode[] m_aeAllKeyCodeUsed;
        private bool[] m_abUsedKey;
        private int m_iAllCommandLength;
        private Commands m_oCommands;
        #endregion
        #endregion
        #region Methods
        /// <summary>
        /// Update the datas of the PointerExtraData if the controller is this one.
        /// 
        /// Using the commands class to get the representation of the buttons, we will fill the PointerExtraData defined by the commands that are
        /// mapped for this input controller.
        /// </summary>
        public override void UpdateExtraData()
        {
            for (int i = 0; i < m_aeAllKeyCodeUsed.Length; i++)
            {
                if (Input.GetKeyDown(m_aeAllKeyCodeUsed[i]) || Input.GetKeyUp(m_aeAllKeyCodeUsed[i]) || Input.GetKey(m_aeAllKeyCodeUsed[i]))
                {
                    m_abUsedKey[i] = true;
                    // Slot index equals the key's index in m_aeAllKeyCodeUsed, so the extra data
                    // array needs at least as many entries as filtered key codes.
                    m_aoPointExtraData[i].Update(Input.GetKeyUp(m_aeAllKeyCodeUsed[i]), Input.GetKeyDown(m_aeAllKeyCodeUsed[i]), i, m_oCommands.GetCommandsMapped(m_aeAllKeyCodeUsed[i]));
                }
                else
                {
                    m_abUsedKey[i] = false;
                }
            }
        }
        /// <summary>
        /// Method to process all the inputs that the PointerExtraData has on one point, if the controller is this one.
        /// </summary>
        public override void Process()
        {
            // Keyboard input is processed only while the cursor is visible, the opposite of the
            // joystick controller's condition.
            if (Cursor.visible)
            {
                for (int i = 0; i < m_aeAllKeyCodeUsed.Length; i++)
                {
                    if (m_abUsedKey[i])
                    {
                        ProcessInputTypes(i);
                    }
                }
            }
        }
        /// <summary>
        /// Set the main <see cref="PlatformPointerInputModule"/> reference to the <see cref="JoystickNavigation"/> class to use when the controller is this one.
        /// 
        /// Moreover makes the needed process to create the PointerExtraData. Using the commands class, we will ask for the lenght it needs. In this case (because we use a key codes and standardized keys) just the lenght of the key codes.
        /// </summary>
        /// <param name="oPlatformPointerInputModule">New value to assign</param>
        public override void SetPlatformPointerInputModule(PlatformPointerInputModule oPlatformPointerInputModule)
        {
            PlatformPointerInputModule = oPlatformPointerInputModule;
            // One slot per filtered key code, as UpdateExtraData and Process index them by key.
            if (m_iAllCommandLength > 0)
            {
                // This relies on SetInputDispatcherAndSettings having run first; otherwise the
                // length is 0 and no array is created.
                m_aoPointExtraData = new PointExtraData[m_aeAllKeyCodeUsed.Length];
                for (int i = 0; i < m_aoPointExtraData.Length; i++)
                {
                    m_aoPointExtraData[i] = new PointExtraData();
                }
            }
        }
        /// <summary>
        /// Method to set the Input Dispatcher and Settings reference to all input types.
        /// To set any inputDeviceManager-reference to it.
        /// </summary>
        /// <param name="oInputDispatcher">The InputDispatcher reference</param>
        /// <param name="oSettings">The Settings reference</param>
        public override void SetInputDispatcherAndSettings(InputDispatcher oInputDispatcher, Settings oSettings, Commands oCommands)
        {
            base.SetInputDispatcherAndSettings(oInputDispatcher, oSettings, oCommands);
            m_oCommands = oCommands;
            KeyCode[] aeBigKeyCodeUsed = m_oCommands.GetAllKeyCodeUsed();
            List<KeyCode> alShortKeyCodeUsed = new List<KeyCode>();
            for (int i = 0; i < aeBigKeyCodeUsed.Length; i++)
            {
                // Keeps key codes at or below 319, the keyboard and mouse range of Unity's KeyCode
                // enum; joystick codes from 330 go to the joystick controller.
                if ((int)aeBigKeyCodeUsed[i] <= 319)
                {
                    alShortKeyCodeUsed.Add(aeBigKeyCodeUsed[i]);
                }
            }
            m_aeAllKeyCodeUsed = alShortKeyCodeUsed.ToArray();
            m_abUsedKey = new bool[m_aeAllKeyCodeUsed.Length];
            // Read by SetPlatformPointerInputModule, so this method must be called before that
            // one.
            m_iAllCommandLength = m_oCommands.GetAllCommandUsed().Length;
        }
        #endregion
        #region Propierties
        /// <summary>
        /// Read only. Property to know the kinf of controller this is.
        /// </summary>
        public override eInputController InputController { get { return eInputController.KEYBOARD; } }
        #endregion
    }
}
