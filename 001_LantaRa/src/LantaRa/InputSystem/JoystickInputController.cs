using InControl;
using UnityEngine;
using System;
using System.Collections.Generic;
using LantaRa.InputSystem;

namespace LantaRa.InputSystem
{
    /// <summary>
    /// Gamepad controller built on InControl's UnityInputDevice: picks the first attached device,
    /// maps its analog sticks, string-named buttons and joystick key codes to extra data slots, and
    /// processes them only while the cursor is hidden.
    /// </summary>
    public class JoystickInputController : BaseInputController
    {
        #region Variables
        #region Constants
        private const eInputController m_eInputController = eInputController.JOYSTICK;
        private const string m_ksAnalog = "analog";
        private const string m_ksButton = "button";
        /// <summary>
        /// Int value that gives us the Axis of the X.
        /// </summary>
        private const int m_kiAnalogX = 0;
        /// <summary>
        /// Int value that gives us the Axis of the Y.
        /// </summary>
        private const int m_kiAnalogY = 1;
        #endregion
        #region SerializeFields
        [SerializeField]
        private List<GameObject> m_aoObjSelectedToIgnoreInputEvents;
        /// <summary>
        /// <see cref="JoystickNavigation"/> class reference.
        /// </summary>
        [SerializeField]
        private JoystickNavigation m_oJoystickNavigation;
        #endregion
        #region Privates
        private Commands m_oCommands;

        /// <summary>
        /// Maps each command to the analog controls bound to it; UpdateExtraData reads index 0 as X
        /// and index 1 as Y, so every axis command is expected to have at least two controls.
        /// </summary>
        private Dictionary<eInputCommand, InputControlType[]> m_dicInputControlTypeToAxis = new Dictionary<eInputCommand, InputControlType[]>();
        private KeyCode[] m_aeKeyToCheck;
        private bool[] m_abUsedKey;
        private InputControlType[] m_aeStandardizedKeyToCheck;
        private eInputCommand[] m_aeAxisToCheck;
        private InputControlType[] m_aeStringKeyForButtonsToCheck;
        private bool[] m_abUsedStringKey;
        private int m_iAxisLength;
        private int m_iStringKeyButtonsLength;
        private int m_iKeyLength;
        private InputControlType[] m_aeStandardizedKeyForButton;

        private UnityInputDeviceManager m_oUnityInputDeviceManager;

        private List<UnityInputDevice> m_alDevices = new List<UnityInputDevice>();
        private VersionInfo? m_oUnityVersion;
        private UnityInputDevice m_oActiveDevice;

        private bool m_bInitializeActiveDevice;
        private bool m_bUnkownDevice;
        private bool m_bForceNotifyDevice;
        #endregion
        #endregion
        #region Events
        public event Action<UnityInputDevice, bool> OnJoystickChanged;
        #endregion
        #region Methods
        #region InternalsThroughBaseClass
        /// <summary>
        /// Update the input device manager for the first time.
        /// </summary>
        private void UpdateJoysticks()
        {
            // The first argument is passed as 0 on every call, not just the first.
            m_oUnityInputDeviceManager.Update(0, Time.unscaledDeltaTime);
            UpdateActiveDevice();
        }

        /// <summary>
        /// Method to set the Input Dispatcher and Settings reference to all input types.
        /// To set any inputDeviceManager-reference to it.
        /// 
        /// The first time, it will call the CheckUsedSticksAndbuttons method to create the PointerEventData needed.
        /// </summary>
        /// <param name="oInputDispatcher">The InputDispatcher reference</param>
        /// <param name="oSettings">The Settings reference</param>
        public override void SetInputDispatcherAndSettings(InputDispatcher oInputDispatcher, Settings oSettings, Commands oCommands)
        {
            base.SetInputDispatcherAndSettings(oInputDispatcher, oSettings, oCommands);
            m_oCommands = oCommands;
            m_aeStandardizedKeyToCheck = m_oCommands.GetAllStandardizedKeyUsed();
            // Built from the OS version and device model and upper-cased, for example "WINDOWS 10
            // DESKTOP"-style text.
            Platform = (Utility.GetWindowsVersion() + " " + SystemInfo.deviceModel).ToUpper();
            m_oUnityInputDeviceManager = new UnityInputDeviceManager(this);
            // Forces UpdateActiveDevice to pick a device and rebuild the slot tables on the next
            // update even if one is already set.
            m_bInitializeActiveDevice = true;
        }
        /// <summary>
        /// Set the main <see cref="PlatformPointerInputModule"/> reference to the <see cref="JoystickNavigation"/> class to use when the controller is this one.
        /// </summary>
        /// <param name="oPlatformPointerInputModule">New value to assign</param>
        public override void SetPlatformPointerInputModule(PlatformPointerInputModule oPlatformPointerInputModule)
        {
            // Unlike the base version this does not create m_aoPointExtraData; that happens in
            // CheckUsedSticksAndButtons once a device becomes active.
            m_oJoystickNavigation.SetPlatformPointerInputModule(oPlatformPointerInputModule);
            PlatformPointerInputModule = oPlatformPointerInputModule;
        }
        /// <summary>
        /// Update the datas of the PointerExtraData if the controller is this one.
        /// 
        /// Using the commands class to get the representation of the buttons or sticks, we will fill the PointerExtraData defined by the commands that are
        /// mapped for this input controller.
        /// </summary>
        public override void UpdateExtraData()
        {
            UpdateJoysticks();
            if (m_oActiveDevice != null)
            {
                // Slot layout shared with Process: first the axis commands, then the string-named
                // buttons, then the joystick key codes, so iActual must advance identically in
                // both methods.
                Vector3 v3Coords = Vector3.zero;
                int iActual = 0;
                for (int i = 0; i < m_iAxisLength; i++)
                {
                    InputControlType[] aeCoordsAxis = m_dicInputControlTypeToAxis[m_aeAxisToCheck[i]];
                    // Each axis reading is multiplied by -1 when the device reports that control
                    // inverted.
                    v3Coords.x = Input.GetAxis(m_oActiveDevice.GetString(aeCoordsAxis[m_kiAnalogX])) * (m_oActiveDevice.IsAxisInverted(aeCoordsAxis[m_kiAnalogX]) ? -1 : 1);
                    v3Coords.y = Input.GetAxis(m_oActiveDevice.GetString(aeCoordsAxis[m_kiAnalogY])) * (m_oActiveDevice.IsAxisInverted(aeCoordsAxis[m_kiAnalogY]) ? -1 : 1);
                    // Commands are looked up from the X control alone, so the Y control's mapping
                    // is not consulted.
                    m_aoPointExtraData[iActual].Update(false, false, v3Coords, iActual, m_oCommands.GetCommandsMapped(aeCoordsAxis[m_kiAnalogX]));
                    iActual++;
                }

                for (int i = 0; i < m_iStringKeyButtonsLength; i++)
                {
                    string sButtonToCheck = m_oActiveDevice.GetString(m_aeStringKeyForButtonsToCheck[i]);
                    // Checking GetKeyDown and GetKeyUp as well as GetKey keeps the press and
                    // release frames marked as used, so Process still delivers them.
                    if (Input.GetKey(sButtonToCheck) || Input.GetKeyDown(sButtonToCheck) || Input.GetKeyUp(sButtonToCheck))
                    {
                        m_abUsedStringKey[i] = true;
                        // Buttons keep the slot's previous position, so only the up and down flags
                        // change.
                        m_aoPointExtraData[iActual].Update(Input.GetKeyUp(sButtonToCheck), Input.GetKeyDown(sButtonToCheck), m_aoPointExtraData[iActual].CurrentPosition, iActual, m_oCommands.GetCommandsMapped(m_aeStringKeyForButtonsToCheck[i]));
                    }
                    else
                    {
                        m_abUsedStringKey[i] = false;
                    }
                    iActual++;
                }
                for (int i = 0; i < m_iKeyLength; i++)
                {
                    // These are the joystick key codes at or above 330 picked out in
                    // CheckUsedSticksAndButtons.
                    if (Input.GetKey(m_aeKeyToCheck[i]) || Input.GetKeyDown(m_aeKeyToCheck[i]) || Input.GetKeyUp(m_aeKeyToCheck[i]))
                    {
                        m_abUsedKey[i] = true;
                        m_aoPointExtraData[iActual].Update(Input.GetKeyUp(m_aeKeyToCheck[i]), Input.GetKeyDown(m_aeKeyToCheck[i]), m_aoPointExtraData[iActual].CurrentPosition, iActual, m_oCommands.GetCommandsMapped(m_aeKeyToCheck[i]));
                    }
                    else
                    {
                        m_abUsedKey[i] = false;
                    }
                    iActual++;
                }
            }
        }
        /// <summary>
        /// Method to process all the inputs that the PointerExtraData has on one point, if the controller is this one.
        /// </summary>
        public override void Process()
        {
            // Joystick input is handled only while the cursor is hidden; the keyboard controller
            // uses the opposite condition, so the two do not process in the same frame.
            if (!Cursor.visible && m_oActiveDevice != null)
            {
                m_oJoystickNavigation.ProcessNavigation(m_oActiveDevice);
                // While the selected UI object is in the ignore list, navigation still runs but no
                // input events are sent.
                if (!m_aoObjSelectedToIgnoreInputEvents.Contains(PlatformPointerInputModule.PlatformEventSystem.currentSelectedGameObject))
                {
                    int iActual = 0;
                    for (int i = 0; i < m_iAxisLength; i++)
                    {
                        // Axis slots are processed every frame regardless of stick movement,
                        // unlike buttons, which are processed only when used.
                        ProcessInputTypes(iActual);
                        iActual++;
                    }

                    for (int i = 0; i < m_iStringKeyButtonsLength; i++)
                    {
                        if (m_abUsedStringKey[i])
                        {
                            ProcessInputTypes(iActual);
                        }
                        iActual++;
                    }

                    for (int i = 0; i < m_iKeyLength; i++)
                    {
                        if (m_abUsedKey[i])
                        {
                            ProcessInputTypes(iActual);
                        }
                        iActual++;
                    }
                }
            }
        }
        #endregion
        #region Internals
        /// <summary>
        /// Method to invert the y axis of the joystick.
        /// </summary>
        public void InvertYAxis()
        {
            // Throws when no device is active.
            m_oActiveDevice.InvertYAxis();
        }
        /// <summary>
        /// Method to update the active device.
        /// 
        /// If the initialize action is done, or the device is not attached to the controller manager, we will update this value.
        /// </summary>
        void UpdateActiveDevice()
        {
            // Reselects the first attached device on initialization, when none is active, or when
            // the active one was detached, and rebuilds the slot tables for it.
            if ((m_bInitializeActiveDevice || m_oActiveDevice == null || (m_oActiveDevice != null && !m_alDevices.Contains(m_oActiveDevice))) && m_alDevices.Count > 0)
            {
                m_bInitializeActiveDevice = false;
                m_oActiveDevice = m_alDevices[0];
                m_oActiveDevice.CheckInvertYAxis();
                CheckUsedSticksAndButtons();
                if (OnJoystickChanged != null)
                {
                    OnJoystickChanged(m_oActiveDevice, false);
                }
            }
            else if ((m_bInitializeActiveDevice || m_oActiveDevice != null || m_bForceNotifyDevice) && m_alDevices.Count == 0)
            {
                m_bInitializeActiveDevice = false;
                m_oActiveDevice = null;
                m_bForceNotifyDevice = false;
                if (OnJoystickChanged != null)
                {
                    OnJoystickChanged(null, m_bUnkownDevice);
                }
            }
        }
        /// <summary>
        /// Used to attach a <see cref="UnityInputDevice"/> to our device manager.
        /// </summary>
        /// <param name="inputDevice"><see cref="UnityInputDevice"/> reference</param>
        public void AttachDevice(UnityInputDevice inputDevice)
        {
            // Devices not supported on this platform are never added to the list.
            if (!inputDevice.IsSupportedOnThisPlatform)
            {
                return;
            }
            // A device already in the list is only re-marked as attached, so the list never holds
            // duplicates.
            if (m_alDevices.Contains(inputDevice))
            {
                inputDevice.IsAttached = true;
                return;
            }
            m_alDevices.Add(inputDevice);
            inputDevice.IsAttached = true;
        }
        /// <summary>
        /// Used to detach a <see cref="UnityInputDevice"/>.
        /// </summary>
        /// <param name="inputDevice"><see cref="UnityInputDevice"/> reference/></param>
        public void DetachDevice(UnityInputDevice inputDevice)
        {
            // Only devices marked attached are considered; a device in the list but not marked
            // attached stays in it.
            if (!inputDevice.IsAttached)
            {
                return;
            }
            if (!m_alDevices.Contains(inputDevice))
            {
                inputDevice.IsAttached = false;
                return;
            }
            m_alDevices.Remove(inputDevice);
            inputDevice.IsAttached = false;
        }
        /// <summary>
        /// Used for the <see cref="UnityInputDevice"/>  profile to attach it self when any joystick of this is detected.
        /// </summary>
        public void AttachUnknowDevice()
        {
            // Forces a null-device notification on the next update when no devices are attached,
            // even if none was active before.
            m_bUnkownDevice = true;
            m_bForceNotifyDevice = true;
        }
        /// <summary>
        /// Used for the <see cref="UnityInputDevice"/>  profile to detach it self when any joystick of this is detected.
        /// </summary>
        public void DetachUnkownDevice()
        {
            m_bUnkownDevice = false;
            m_bForceNotifyDevice = true;
        }
        /// <summary>
        /// Method to check the all the sticks and buttons of the Hardware.
        /// 
        /// Fill the dictionaries and list to check at all the commands whether are pressed or used.
        /// </summary>
        void CheckUsedSticksAndButtons()
        {
            // Rebuilt from scratch for each newly active device, since string names and which
            // controls are analog depend on the device.
            m_dicInputControlTypeToAxis.Clear();
            List<eInputCommand> alAxisArray = new List<eInputCommand>();
            List<InputControlType> alButtonArray = new List<InputControlType>();
            for (int i = 0; i < m_aeStandardizedKeyToCheck.Length; i++)
            {
                string sAttemptAxis = m_oActiveDevice.GetString(m_aeStandardizedKeyToCheck[i]);
                // Controls the device has no string for are skipped entirely.
                if (sAttemptAxis != null)
                {
                    // A control whose name contains "analog" is treated as an axis; otherwise one
                    // containing "button" is treated as a button; anything else is ignored.
                    if (sAttemptAxis.Contains(m_ksAnalog))
                    {
                        eInputCommand[] aeCommands = m_oCommands.GetCommandsMapped(m_aeStandardizedKeyToCheck[i]);
                        for (int j = 0; j < aeCommands.Length; j++)
                        {
                            if (!m_dicInputControlTypeToAxis.ContainsKey(aeCommands[j]))
                            {
                                alAxisArray.Add(aeCommands[j]);
                                m_dicInputControlTypeToAxis.Add(aeCommands[j], new InputControlType[] { m_aeStandardizedKeyToCheck[i] });
                            }
                            else
                            {
                                // Arrays are copied into a one-longer array to append, keeping the
                                // order in which controls appear in the standardized key list.
                                InputControlType[] auiAttempt = m_dicInputControlTypeToAxis[aeCommands[j]];
                                InputControlType[] auiFinal = new InputControlType[auiAttempt.Length + 1];
                                auiAttempt.CopyTo(auiFinal, 0);
                                auiFinal[auiAttempt.Length] = m_aeStandardizedKeyToCheck[i];
                                m_dicInputControlTypeToAxis[aeCommands[j]] = auiFinal;
                            }
                        }
                    }
                    else if (sAttemptAxis.Contains(m_ksButton))
                    {
                        if (!alButtonArray.Contains(m_aeStandardizedKeyToCheck[i]))
                        {
                            alButtonArray.Add(m_aeStandardizedKeyToCheck[i]);
                        }
                    }
                }
            }
            m_aeAxisToCheck = alAxisArray.ToArray();
            m_iAxisLength = m_aeAxisToCheck.Length;
            m_aeStringKeyForButtonsToCheck = alButtonArray.ToArray();
            m_iStringKeyButtonsLength = m_aeStringKeyForButtonsToCheck.Length;
            m_abUsedStringKey = new bool[m_aeStringKeyForButtonsToCheck.Length];
            KeyCode[] aeBigKeyCodeUsed = m_oCommands.GetAllKeyCodeUsed();
            List<KeyCode> alKeyCode = new List<KeyCode>();
            for (int i = 0; i < aeBigKeyCodeUsed.Length; i++)
            {
                // Key codes at or above 330 are joystick buttons in Unity's KeyCode enum; the
                // keyboard controller takes those at or below 319.
                if ((int)aeBigKeyCodeUsed[i] >= 330)
                {
                    alKeyCode.Add(aeBigKeyCodeUsed[i]);
                }
            }
            m_aeKeyToCheck = alKeyCode.ToArray();
            m_iKeyLength = m_aeKeyToCheck.Length;
            m_abUsedKey = new bool[m_iKeyLength];
            // One slot per axis command, string button and joystick key code; m_aoPointExtraData
            // is replaced, so slots lose their earlier state.
            m_aoPointExtraData = new PointExtraData[m_iStringKeyButtonsLength + m_iAxisLength + m_iKeyLength];
            for (int i = 0; i < m_aoPointExtraData.Length; i++)
            {
                m_aoPointExtraData[i] = new PointExtraData();
            }
        }
        #endregion
        #endregion
        #region Propierties
        /// <summary>
        /// Read only. Property to know the kinf of controller this is.
        /// </summary>
        public override eInputController InputController { get { return eInputController.JOYSTICK; } }
        /// <summary>
        /// Read only propiety to get the unity version on both versions.
        /// </summary>
        public VersionInfo UnityVersion
        {
            get
            {
                // Looked up once and cached.
                if (!m_oUnityVersion.HasValue)
                {
                    m_oUnityVersion = VersionInfo.UnityVersion();
                }
                return m_oUnityVersion.Value;
            }
        }
        /// <summary>
        /// Read only propiety to get the active device.
        /// </summary>
        public UnityInputDevice CurrentActiveJoystick
        {
            get
            {
                return m_oActiveDevice;
            }
        }
        /// <summary>
        /// Read only propiety to get the platfom on a string representation.
        /// </summary>
        public string Platform { get; private set; }
        #endregion
    }
}
