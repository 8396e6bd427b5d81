// Stand-in for InControl's InputDevice and UnityInputDevice (the game's locally modified copy of the gamepad
// library; custom there: GetString, IsAxisInverted, CheckInvertYAxis, InvertYAxis and the public IsAttached setter).
// Not the library's code; written from the game's callers.
using UnityEngine;

namespace InControl
{
    public class InputDevice
    {
        #region Methods
        public InputDevice(string sName)
        {
            Name = sName;
        }
        #endregion

        #region Properties
        public string Name { get; private set; }

        /// <summary>
        /// Set by the game's JoystickInputController as it takes the device in or lets it go.
        /// </summary>
        public bool IsAttached { get; set; }

        /// <summary>
        /// The stand-in's profiles are not tied to a platform.
        /// </summary>
        public virtual bool IsSupportedOnThisPlatform
        {
            get { return true; }
        }
        #endregion
    }

    /// <summary>
    /// A pad read through Unity's joystick axes and buttons of one joystick number, as its profile names them.
    /// </summary>
    public class UnityInputDevice : InputDevice
    {
        #region Variables
        /// <summary>
        /// PlayerPrefs key of the player's invert-Y choice (1 inverted), shared by every pad.
        /// </summary>
        public const string InvertYKey = "InControl_InvertYAxis";

        private readonly UnityInputDeviceProfile m_oProfile;
        private bool m_bInvertY;
        #endregion

        #region Methods
        public UnityInputDevice(UnityInputDeviceProfile oProfile, int iJoystickId, string sName) : base(sName)
        {
            m_oProfile = oProfile;
            JoystickId = iJoystickId;
        }

        /// <summary>
        /// Unity's input name of the control ("joystick 1 analog 0", "joystick 1 button 3"), or null if the pad lacks it.
        /// </summary>
        public string GetString(InputControlType eControl)
        {
            return m_oProfile.GetString(eControl, JoystickId);
        }

        /// <summary>
        /// True for the sticks' vertical controls while the player has chosen to invert Y.
        /// </summary>
        public bool IsAxisInverted(InputControlType eControl)
        {
            return m_bInvertY && IsStickY(eControl);
        }

        /// <summary>
        /// Takes up the saved invert-Y choice.
        /// </summary>
        public void CheckInvertYAxis()
        {
            m_bInvertY = PlayerPrefs.GetInt(InvertYKey, 0) == 1;
        }

        /// <summary>
        /// Flips the invert-Y choice and saves it.
        /// </summary>
        public void InvertYAxis()
        {
            m_bInvertY = !m_bInvertY;
            PlayerPrefs.SetInt(InvertYKey, m_bInvertY ? 1 : 0);
        }

        private static bool IsStickY(InputControlType eControl)
        {
            return eControl == InputControlType.LeftStickUp || eControl == InputControlType.LeftStickDown || eControl == InputControlType.LeftStickY
                || eControl == InputControlType.RightStickUp || eControl == InputControlType.RightStickDown || eControl == InputControlType.RightStickY;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Unity's joystick number, 1-based.
        /// </summary>
        public int JoystickId { get; private set; }
        #endregion
    }
}
