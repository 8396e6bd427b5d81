// Stand-in for InControl's Unity device profiles (the game's modified copy of the gamepad library): which of
// Unity's joystick axes ("joystick N analog M") and buttons ("joystick N button M") each control of a known pad is.
// Axes as the engine stand-in's host sets them: right and up positive. Not the library's code.
using System;
using System.Collections.Generic;

namespace InControl
{
    public class UnityInputDeviceProfile
    {
        #region Variables
        /// <summary>
        /// Xbox 360 / One pads and PS4 pads, as the engine numbers their axes and buttons on Windows.
        /// </summary>
        private static readonly UnityInputDeviceProfile[] s_aoProfiles =
        {
            new UnityInputDeviceProfile(new string[] { "xbox", "xinput" })
                .Analog(0, InputControlType.LeftStickLeft, InputControlType.LeftStickRight, InputControlType.LeftStickX)
                .Analog(1, InputControlType.LeftStickUp, InputControlType.LeftStickDown, InputControlType.LeftStickY)
                .Analog(3, InputControlType.RightStickLeft, InputControlType.RightStickRight, InputControlType.RightStickX)
                .Analog(4, InputControlType.RightStickUp, InputControlType.RightStickDown, InputControlType.RightStickY)
                .Analog(5, InputControlType.DPadLeft, InputControlType.DPadRight, InputControlType.DPadX)
                .Analog(6, InputControlType.DPadUp, InputControlType.DPadDown, InputControlType.DPadY)
                .Analog(8, InputControlType.LeftTrigger)
                .Analog(9, InputControlType.RightTrigger)
                .Buttons(InputControlType.Action1, InputControlType.Action2, InputControlType.Action3, InputControlType.Action4,
                    InputControlType.LeftBumper, InputControlType.RightBumper, InputControlType.Back, InputControlType.Start,
                    InputControlType.LeftStickButton, InputControlType.RightStickButton),
            new UnityInputDeviceProfile(new string[] { "wireless controller", "ps4" })
                .Analog(0, InputControlType.LeftStickLeft, InputControlType.LeftStickRight, InputControlType.LeftStickX)
                .Analog(1, InputControlType.LeftStickUp, InputControlType.LeftStickDown, InputControlType.LeftStickY)
                .Analog(2, InputControlType.RightStickLeft, InputControlType.RightStickRight, InputControlType.RightStickX)
                .Analog(5, InputControlType.RightStickUp, InputControlType.RightStickDown, InputControlType.RightStickY)
                .Analog(6, InputControlType.DPadLeft, InputControlType.DPadRight, InputControlType.DPadX)
                .Analog(7, InputControlType.DPadUp, InputControlType.DPadDown, InputControlType.DPadY)
                .Analog(3, InputControlType.LeftTrigger)
                .Analog(4, InputControlType.RightTrigger)
                .Buttons(InputControlType.Action3, InputControlType.Action1, InputControlType.Action2, InputControlType.Action4,
                    InputControlType.LeftBumper, InputControlType.RightBumper, InputControlType.None, InputControlType.None,
                    InputControlType.Share, InputControlType.Options, InputControlType.LeftStickButton,
                    InputControlType.RightStickButton, InputControlType.System)
        };

        private readonly string[] m_asNameParts;
        private readonly Dictionary<InputControlType, int> m_dicAnalogs = new Dictionary<InputControlType, int>();
        private readonly Dictionary<InputControlType, int> m_dicButtons = new Dictionary<InputControlType, int>();
        #endregion

        #region Methods
        private UnityInputDeviceProfile(string[] asNameParts)
        {
            m_asNameParts = asNameParts;
        }

        private UnityInputDeviceProfile Analog(int iAxis, params InputControlType[] aeControls)
        {
            foreach (InputControlType eControl in aeControls)
            {
                m_dicAnalogs[eControl] = iAxis;
            }
            return this;
        }

        /// <summary>
        /// The controls of buttons 0, 1, 2…; None leaves a button out.
        /// </summary>
        private UnityInputDeviceProfile Buttons(params InputControlType[] aeControls)
        {
            for (int i = 0; i < aeControls.Length; i++)
            {
                if (aeControls[i] != InputControlType.None)
                {
                    m_dicButtons[aeControls[i]] = i;
                }
            }
            return this;
        }

        /// <summary>
        /// The profile whose name parts the joystick's name contains (any case); null for an unknown pad.
        /// </summary>
        public static UnityInputDeviceProfile Find(string sJoystickName)
        {
            string sName = sJoystickName.ToLowerInvariant();
            foreach (UnityInputDeviceProfile oProfile in s_aoProfiles)
            {
                if (Array.Exists(oProfile.m_asNameParts, sPart => sName.Contains(sPart)))
                {
                    return oProfile;
                }
            }
            return null;
        }

        /// <summary>
        /// Unity's input name of the control on the given joystick (1-based), or null if this pad lacks it.
        /// </summary>
        public string GetString(InputControlType eControl, int iJoystick)
        {
            int iIndex;
            if (m_dicAnalogs.TryGetValue(eControl, out iIndex))
            {
                return "joystick " + iJoystick + " analog " + iIndex;
            }
            if (m_dicButtons.TryGetValue(eControl, out iIndex))
            {
                return "joystick " + iJoystick + " button " + iIndex;
            }
            return null;
        }
        #endregion
    }
}
