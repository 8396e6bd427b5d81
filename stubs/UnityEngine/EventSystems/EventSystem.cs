// Stand-in for UnityEngine.EventSystems.EventSystem: the current event system, the selected object (sending
// OnSelect/OnDeselect) and, each frame, the input modules on its object (the first one that wants to be active
// processes), then the mouse pointer as Unity's pointer input modules handle it: enter/exit as it moves over UI
// graphics (their RectTransform's rect at its position, in screen pixels as on an overlay canvas) or, through a
// camera's PhysicsRaycaster, colliders; down/up with the left button, and a click on a press and release over the
// same object. Not Unity's code; written from the callers.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public partial class EventSystem : UIBehaviour
    {
        #region Variables
        /// <summary>
        /// Enabled event systems in the order they were enabled; the first is the current one.
        /// </summary>
        private static readonly List<EventSystem> s_aoSystems = new List<EventSystem>();

        [SerializeField]
        private GameObject m_oFirstSelected;

        private GameObject m_oCurrentSelected;
        private BaseInputModule m_oCurrentInputModule;
        private bool m_bSelectionGuard;

        /// <summary>
        /// The mouse's left button as a pointer (id -1, as in Unity).
        /// </summary>
        private PointerEventData m_oMousePointer;

        /// <summary>
        /// The object that handles a click under the mouse pointer when its left button went down.
        /// </summary>
        private GameObject m_oMouseClickPress;
        #endregion

        #region Messages
        protected override void OnEnable()
        {
            base.OnEnable();
            s_aoSystems.Add(this);
        }

        protected override void OnDisable()
        {
            if (m_oCurrentInputModule != null)
            {
                m_oCurrentInputModule.DeactivateModule();
                m_oCurrentInputModule = null;
            }
            s_aoSystems.Remove(this);
            base.OnDisable();
        }

        /// <summary>
        /// Updates the modules on this object, switches to the first one that should be active and lets it process.
        /// </summary>
        protected virtual void Update()
        {
            if (current != this)
            {
                return;
            }
            BaseInputModule[] aoModules = GetComponents<BaseInputModule>();
            BaseInputModule oWanted = null;
            foreach (BaseInputModule oModule in aoModules)
            {
                oModule.UpdateModule();
                if (oWanted == null && oModule.IsActive() && oModule.IsModuleSupported() && oModule.ShouldActivateModule())
                {
                    oWanted = oModule;
                }
            }
            if (oWanted != m_oCurrentInputModule)
            {
                if (m_oCurrentInputModule != null)
                {
                    m_oCurrentInputModule.DeactivateModule();
                }
                m_oCurrentInputModule = oWanted;
                if (oWanted != null)
                {
                    oWanted.ActivateModule();
                }
            }
            if (m_oCurrentInputModule != null)
            {
                m_oCurrentInputModule.Process();
            }
            ProcessMouse();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Deselects the old object (OnDeselect) and selects the new one (OnSelect). A change asked for while a change
        /// is being sent is refused, as in Unity.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_bSelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            if (selected == m_oCurrentSelected)
            {
                return;
            }
            m_bSelectionGuard = true;
            ExecuteEvents.Execute(m_oCurrentSelected, pointer, ExecuteEvents.deselectHandler);
            m_oCurrentSelected = selected;
            ExecuteEvents.Execute(m_oCurrentSelected, pointer, ExecuteEvents.selectHandler);
            m_bSelectionGuard = false;
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }
        #endregion

        #region Pointer
        /// <summary>
        /// Moves the mouse pointer: exit and enter as the object under it changes, down on the left button's press
        /// (to the object or the first parent handling it), up to that object on its release, then a click when the
        /// release is over the same click handler as the press.
        /// </summary>
        private void ProcessMouse()
        {
            if (m_oMousePointer == null)
            {
                m_oMousePointer = new PointerEventData(this);
                m_oMousePointer.pointerId = -1;
            }
            Vector2 v2Position = Input.mousePosition;
            m_oMousePointer.delta = v2Position - m_oMousePointer.position;
            m_oMousePointer.position = v2Position;
            HandlePointerExitAndEnter(m_oMousePointer, RaycastPointer(v2Position));
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                m_oMousePointer.pressPosition = v2Position;
                m_oMousePointer.pointerPress = ExecuteEvents.ExecuteHierarchy(m_oMousePointer.pointerEnter, m_oMousePointer, ExecuteEvents.pointerDownHandler);
                m_oMouseClickPress = ExecuteEvents.GetEventHandler<IPointerClickHandler>(m_oMousePointer.pointerEnter);
            }
            if (Input.GetKeyUp(KeyCode.Mouse0))
            {
                ExecuteEvents.Execute(m_oMousePointer.pointerPress, m_oMousePointer, ExecuteEvents.pointerUpHandler);
                if (m_oMouseClickPress != null && m_oMouseClickPress == ExecuteEvents.GetEventHandler<IPointerClickHandler>(m_oMousePointer.pointerEnter))
                {
                    ExecuteEvents.Execute(m_oMouseClickPress, m_oMousePointer, ExecuteEvents.pointerClickHandler);
                }
                m_oMousePointer.pointerPress = null;
                m_oMouseClickPress = null;
            }
        }

        /// <summary>
        /// The topmost shown graphic whose rect holds the point (of the highest sorting order of its canvas, none
        /// counting as 0; then the one drawn last, later in the hierarchy: roots in the order they were made, each
        /// object's children after it in their order), else the nearest collider a camera's PhysicsRaycaster finds,
        /// else null. A graphic under a disabled canvas is not shown.
        /// </summary>
        private static GameObject RaycastPointer(Vector2 v2Position)
        {
            GameObject oHit = null;
            int iHitOrder = int.MinValue;
            List<Graphic> aoGraphics = new List<Graphic>();
            foreach (GameObject oRoot in EngineHost.s_aoObjects)
            {
                if (!oRoot.m_bDestroyed && oRoot.transform.parent == null)
                {
                    aoGraphics.AddRange(oRoot.GetComponentsInChildren<Graphic>());
                }
            }
            foreach (Graphic oGraphic in aoGraphics)
            {
                RectTransform trRect = oGraphic.transform as RectTransform;
                Canvas oCanvas = oGraphic.GetComponentInParent<Canvas>();
                int iOrder = oCanvas != null ? oCanvas.sortingOrder : 0;
                if (oGraphic.enabled && trRect != null && (oCanvas == null || oCanvas.enabled) && iOrder >= iHitOrder &&
                    trRect.rect.Contains(v2Position - (Vector2)trRect.position))
                {
                    oHit = oGraphic.gameObject;
                    iHitOrder = iOrder;
                }
            }
            foreach (PhysicsRaycaster oRaycaster in FindObjectsOfType<PhysicsRaycaster>())
            {
                if (oHit == null && oRaycaster.IsActive())
                {
                    oHit = oRaycaster.Raycast(v2Position);
                }
            }
            return oHit;
        }

        /// <summary>
        /// Exit to the old object and its parents, enter to the new one and its parents, up to the parent they share.
        /// </summary>
        private static void HandlePointerExitAndEnter(PointerEventData oPointer, GameObject oNewEnter)
        {
            if (oNewEnter == oPointer.pointerEnter)
            {
                return;
            }
            Transform trCommon = null;
            for (Transform trNew = oNewEnter != null ? oNewEnter.transform : null; trNew != null && trCommon == null; trNew = trNew.parent)
            {
                if (oPointer.pointerEnter != null && oPointer.pointerEnter.transform.IsChildOf(trNew))
                {
                    trCommon = trNew;
                }
            }
            for (Transform trOld = oPointer.pointerEnter != null ? oPointer.pointerEnter.transform : null; trOld != null && trOld != trCommon; trOld = trOld.parent)
            {
                ExecuteEvents.Execute(trOld.gameObject, oPointer, ExecuteEvents.pointerExitHandler);
            }
            oPointer.pointerEnter = oNewEnter;
            for (Transform trNew = oNewEnter != null ? oNewEnter.transform : null; trNew != null && trNew != trCommon; trNew = trNew.parent)
            {
                ExecuteEvents.Execute(trNew.gameObject, oPointer, ExecuteEvents.pointerEnterHandler);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The object the mouse pointer is over.
        /// </summary>
        internal GameObject MouseOver
        {
            get { return m_oMousePointer != null ? m_oMousePointer.pointerEnter : null; }
        }

        /// <summary>
        /// The first enabled event system.
        /// </summary>
        public static EventSystem current
        {
            get
            {
                // Systems destroyed without OnDisable (a world reset) are dropped here.
                s_aoSystems.RemoveAll(oSystem => oSystem == null);
                return s_aoSystems.Count > 0 ? s_aoSystems[0] : null;
            }
            set
            {
                int iIndex = s_aoSystems.IndexOf(value);
                if (iIndex > 0)
                {
                    s_aoSystems.RemoveAt(iIndex);
                    s_aoSystems.Insert(0, value);
                }
            }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_oCurrentSelected; }
        }

        public GameObject firstSelectedGameObject
        {
            get { return m_oFirstSelected; }
            set { m_oFirstSelected = value; }
        }

        public BaseInputModule currentInputModule
        {
            get { return m_oCurrentInputModule; }
        }
        #endregion
    }
}

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>
        /// The object the current event system's mouse pointer is over (not Unity's API); null when none.
        /// </summary>
        public static GameObject PointerOver
        {
            get
            {
                EventSystems.EventSystem oSystem = EventSystems.EventSystem.current;
                return oSystem != null ? oSystem.MouseOver : null;
            }
        }
    }
}
