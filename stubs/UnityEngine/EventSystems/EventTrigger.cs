// Stand-in for UnityEngine.EventSystems.EventTrigger: entries (event type and callback) that a scene sets, called when
// the pointer enters, exits, goes down or up on its object. Not Unity's code; written from the callers.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerEnter = 0,
        PointerExit = 1,
        PointerDown = 2,
        PointerUp = 3
    }

    public partial class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
    {
        [Serializable]
        public partial class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [Serializable]
        public partial class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerEnter;
            public TriggerEvent callback = new TriggerEvent();
        }

        #region Variables
        [SerializeField]
        private List<Entry> m_Delegates = new List<Entry>();
        #endregion

        #region Methods
        /// <summary>
        /// Calls the callback of every entry of that event type, in their order.
        /// </summary>
        private void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry oEntry in m_Delegates.ToArray())
            {
                if (oEntry.eventID == id && oEntry.callback != null)
                {
                    oEntry.callback.Invoke(eventData);
                }
            }
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerEnter, eventData);
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerExit, eventData);
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerDown, eventData);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerUp, eventData);
        }
        #endregion

        #region Properties
        public List<Entry> triggers
        {
            get { return m_Delegates; }
        }
        #endregion
    }
}
