// Stand-in for UnityEngine.EventSystems.BaseInputModule and PointerInputModule: the input modules an EventSystem
// drives each frame, the pointer module keeping one PointerEventData per pointer id. Not Unity's code; written from
// the callers.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    [RequireComponent(typeof(EventSystem))]
    public abstract partial class BaseInputModule : UIBehaviour
    {
        #region Methods
        /// <summary>
        /// Called each frame by the event system while this module is its current one.
        /// </summary>
        public abstract void Process();

        public virtual bool ShouldActivateModule()
        {
            return enabled && gameObject.activeInHierarchy;
        }

        public virtual bool IsModuleSupported()
        {
            return true;
        }

        public virtual void ActivateModule()
        {
        }

        public virtual void DeactivateModule()
        {
        }

        public virtual void UpdateModule()
        {
        }
        #endregion

        #region Properties
        protected EventSystem eventSystem
        {
            get { return GetComponent<EventSystem>(); }
        }
        #endregion
    }

    public abstract partial class PointerInputModule : BaseInputModule
    {
        #region Variables
        protected Dictionary<int, PointerEventData> m_dicPointerData = new Dictionary<int, PointerEventData>();
        #endregion

        #region Methods
        /// <summary>
        /// The data kept for a pointer id; made when asked to create it. True when it was made now.
        /// </summary>
        protected bool GetPointerData(int id, out PointerEventData data, bool create)
        {
            if (!m_dicPointerData.TryGetValue(id, out data) && create)
            {
                data = new PointerEventData(eventSystem);
                data.pointerId = id;
                m_dicPointerData.Add(id, data);
                return true;
            }
            return false;
        }
        #endregion
    }
}
