using UnityEngine;
using UnityEngine.EventSystems;

namespace LantaRa.InputSystem
{
    /// <summary>
    /// The event system's input module: gives the input controllers the dispatcher, the Settings and the Commands,
    /// runs them each frame (touch, mouse, keyboard, joystick, as listed) and keeps the pointers' data, the pad's
    /// pointer among them. The controller processed last is the one whose input was sent last.
    /// </summary>
    public class PlatformPointerInputModule : PointerInputModule
    {
        #region Variables
        [SerializeField]
        private InputDispatcher m_oInputDispatcher;

        [SerializeField]
        private Settings m_oSettings;

        [SerializeField]
        private Commands m_oCommands;

        [SerializeField]
        private BaseInputController[] m_aoInputControllers;

        /// <summary>
        /// Pointer slots of each controller: mouse buttons and fingers by their ids.
        /// </summary>
        [SerializeField]
        private int m_iPointerCount = 10;

        private eInputController m_eCurrentInputControllerProcessed = eInputController.MOUSE;
        private Vector3 m_v3LastMousePosition;

        /// <summary>
        /// The pad's pointer while its button is held, else null; the pad's press, which goes out where it is.
        /// </summary>
        private PointerEventData m_oPadPointerEventData;
        private PointExtraData m_oPadPress;
        #endregion

        #region Methods
        protected override void Awake()
        {
            base.Awake();
            m_oCommands.FillMapping();
            for (int i = 0; i < m_aoInputControllers.Length; i++)
            {
                // The keyboard controller sizes its slots from the commands, so this goes first.
                m_aoInputControllers[i].SetInputDispatcherAndSettings(m_oInputDispatcher, m_oSettings, m_oCommands);
                m_aoInputControllers[i].SetPlatformPointerInputModule(this);
            }
            m_v3LastMousePosition = Input.mousePosition;
        }

        public override void Process()
        {
            eInputController eLastUsed = m_eCurrentInputControllerProcessed;
            for (int i = 0; i < m_aoInputControllers.Length; i++)
            {
                BaseInputController oController = m_aoInputControllers[i];
                if (!oController.ShouldActivateModule())
                {
                    continue;
                }
                // Handlers called from this controller's input ask which controller is processed.
                m_eCurrentInputControllerProcessed = oController.InputController;
                int iDispatchCount = m_oInputDispatcher.DispatchCount;
                oController.UpdateExtraData();
                oController.Process();
                if (iDispatchCount != m_oInputDispatcher.DispatchCount)
                {
                    eLastUsed = oController.InputController;
                }
                else if (oController.InputController == eInputController.MOUSE && Input.mousePosition != m_v3LastMousePosition)
                {
                    eLastUsed = eInputController.MOUSE;
                }
            }
            m_v3LastMousePosition = Input.mousePosition;
            m_eCurrentInputControllerProcessed = eLastUsed;
        }

        /// <summary>
        /// The controller processed last.
        /// </summary>
        public eInputController GetCurrentInputControllerProcessed()
        {
            return m_eCurrentInputControllerProcessed;
        }

        /// <summary>
        /// The data of pointer iID; false when the module has none. While the pad's button is held, the pad's
        /// pointer, whatever the id: the pad has that one pointer.
        /// </summary>
        public bool GetPointerData(int iID, out PointerEventData oPointerEventData)
        {
            if (m_oPadPointerEventData != null)
            {
                oPointerEventData = m_oPadPointerEventData;
                return true;
            }
            GetPointerData(iID, out oPointerEventData, false);
            return oPointerEventData != null;
        }

        /// <summary>
        /// The mouse and touch controllers keep pointer iID's screen position here (and where a press starts).
        /// </summary>
        public void SetPointerPosition(int iID, Vector3 v3ScreenPosition, bool bStart)
        {
            PointerEventData oPointerEventData;
            GetPointerData(iID, out oPointerEventData, true);
            Vector2 v2Position = new Vector2(v3ScreenPosition.x, v3ScreenPosition.y);
            oPointerEventData.delta = v2Position - oPointerEventData.position;
            oPointerEventData.position = v2Position;
            if (bStart)
            {
                oPointerEventData.pressPosition = v2Position;
            }
        }

        /// <summary>
        /// The pad's button went down: its pointer starts at the screen point, and so does the press just started
        /// (the joystick controller's slot starting DOWN).
        /// </summary>
        public void StartPadPointer(Vector3 v3ScreenPosition)
        {
            m_oPadPress = null;
            for (int i = 0; i < m_aoInputControllers.Length; i++)
            {
                if (m_aoInputControllers[i].InputController == eInputController.JOYSTICK)
                {
                    PointExtraData oPress;
                    int iID = 0;
                    do
                    {
                        m_aoInputControllers[i].GetPointExtraData(iID++, out oPress);
                    }
                    while (oPress != null && !(oPress.IsStart && System.Array.IndexOf(oPress.Commands, eInputCommand.DOWN) != -1));
                    m_oPadPress = oPress;
                }
            }
            m_oPadPointerEventData = new PointerEventData(eventSystem);
            m_oPadPointerEventData.position = m_oPadPointerEventData.pressPosition = v3ScreenPosition;
            MovePadPointer(Vector2.zero);
        }

        /// <summary>
        /// Moves the held pad's pointer by that many pixels, kept on the screen; its press goes along.
        /// </summary>
        public void MovePadPointer(Vector2 v2Delta)
        {
            Vector2 v2Position = m_oPadPointerEventData.position + v2Delta;
            v2Position.x = Mathf.Clamp(v2Position.x, 0f, Screen.width);
            v2Position.y = Mathf.Clamp(v2Position.y, 0f, Screen.height);
            m_oPadPointerEventData.delta = v2Position - m_oPadPointerEventData.position;
            m_oPadPointerEventData.position = v2Position;
            if (m_oPadPress != null)
            {
                m_oPadPress.Update(m_oPadPress.IsEnd, m_oPadPress.IsStart, v2Position, m_oPadPress.ID, m_oPadPress.Commands);
            }
        }

        /// <summary>
        /// The pad's button is let go: pointers are read by their ids again.
        /// </summary>
        public void StopPadPointer()
        {
            m_oPadPointerEventData = null;
            m_oPadPress = null;
        }
        #endregion

        #region Properties
        /// <summary>
        /// How many pointers the module keeps data for.
        /// </summary>
        public int PointerCount
        {
            get { return m_iPointerCount; }
        }

        public EventSystem PlatformEventSystem
        {
            get { return eventSystem; }
        }

        /// <summary>
        /// True while the pad's button holds its pointer.
        /// </summary>
        public bool PadPointerHeld
        {
            get { return m_oPadPointerEventData != null; }
        }
        #endregion
    }
}
