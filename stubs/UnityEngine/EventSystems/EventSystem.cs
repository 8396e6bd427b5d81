// Stand-in for UnityEngine.EventSystems.EventSystem: the current event system, the selected object (sending
// OnSelect/OnDeselect) and, each frame, the input modules on its object (the first one that wants to be active
// processes). Not Unity's code; written from the callers.
using System.Collections.Generic;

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

        #region Properties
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
