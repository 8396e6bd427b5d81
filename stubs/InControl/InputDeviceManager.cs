// Stand-in for InControl's InputDeviceManager and UnityInputDeviceManager (the game's locally modified copy of the
// gamepad library; custom there: the constructor taking the game's JoystickInputController). Not the library's
// code; written from the game's callers.
using LantaRa.InputSystem;
using UnityEngine;

namespace InControl
{
    public abstract class InputDeviceManager
    {
        #region Methods
        public abstract void Update(ulong updateTick, float deltaTime);
        #endregion
    }

    /// <summary>
    /// Follows Input.GetJoystickNames(): a known pad appearing in a slot is attached to the controller, one leaving
    /// (or replaced) is detached; the controller is told when unknown pads are plugged in and when none are left.
    /// </summary>
    public class UnityInputDeviceManager : InputDeviceManager
    {
        #region Variables
        /// <summary>
        /// Unity numbers joysticks 1 to 8 in its input names.
        /// </summary>
        private const int mk_iMaxJoysticks = 8;

        private readonly JoystickInputController m_oController;
        private readonly UnityInputDevice[] m_aoSlots = new UnityInputDevice[mk_iMaxJoysticks];
        private bool m_bUnknownAttached;
        #endregion

        #region Methods
        public UnityInputDeviceManager(JoystickInputController oController)
        {
            m_oController = oController;
        }

        public override void Update(ulong updateTick, float deltaTime)
        {
            string[] asNames = Input.GetJoystickNames();
            bool bUnknown = false;
            for (int i = 0; i < mk_iMaxJoysticks; i++)
            {
                string sName = i < asNames.Length ? asNames[i] : null;
                UnityInputDeviceProfile oProfile = string.IsNullOrEmpty(sName) ? null : UnityInputDeviceProfile.Find(sName);
                bUnknown |= !string.IsNullOrEmpty(sName) && oProfile == null;
                UnityInputDevice oOld = m_aoSlots[i];
                if (oOld != null && oOld.Name == sName)
                {
                    continue;
                }
                if (oOld != null)
                {
                    m_aoSlots[i] = null;
                    m_oController.DetachDevice(oOld);
                }
                if (oProfile != null)
                {
                    UnityInputDevice oDevice = new UnityInputDevice(oProfile, i + 1, sName);
                    m_aoSlots[i] = oDevice;
                    m_oController.AttachDevice(oDevice);
                }
            }
            if (bUnknown != m_bUnknownAttached)
            {
                m_bUnknownAttached = bUnknown;
                if (bUnknown)
                {
                    m_oController.AttachUnknowDevice();
                }
                else
                {
                    m_oController.DetachUnkownDevice();
                }
            }
        }
        #endregion
    }
}
