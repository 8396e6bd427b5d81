// Stand-in for UnityEngine.Events (UnityAction, UnityEventBase, UnityEvent, UnityEvent<T0>): listeners added in code
// and called in order by Invoke. Not Unity's code; written from the game's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Keeps the listeners of an event in the order they were added.
    /// </summary>
    public abstract partial class UnityEventBase
    {
        #region Variables
        private List<Delegate> m_aoListeners = new List<Delegate>();
        #endregion

        #region Methods
        /// <summary>
        /// A copy with the same listeners, as Instantiate gives a copied object its own event.
        /// </summary>
        internal UnityEventBase Copy()
        {
            UnityEventBase oCopy = (UnityEventBase)MemberwiseClone();
            oCopy.m_aoListeners = new List<Delegate>(m_aoListeners);
            return oCopy;
        }

        protected void AddCall(Delegate oCall)
        {
            if (oCall != null)
            {
                m_aoListeners.Add(oCall);
            }
        }

        protected void RemoveCall(Delegate oCall)
        {
            m_aoListeners.Remove(oCall);
        }

        /// <summary>
        /// A copy, so a listener may add or remove listeners while the event is invoked.
        /// </summary>
        protected Delegate[] GetCalls()
        {
            return m_aoListeners.ToArray();
        }

        public void RemoveAllListeners()
        {
            m_aoListeners.Clear();
        }
        #endregion
    }

    public partial class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction oCall)
        {
            AddCall(oCall);
        }

        public void RemoveListener(UnityAction oCall)
        {
            RemoveCall(oCall);
        }

        public void Invoke()
        {
            foreach (Delegate oCall in GetCalls())
            {
                ((UnityAction)oCall)();
            }
        }
    }

    public partial class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> oCall)
        {
            AddCall(oCall);
        }

        public void RemoveListener(UnityAction<T0> oCall)
        {
            RemoveCall(oCall);
        }

        public void Invoke(T0 oArg0)
        {
            foreach (Delegate oCall in GetCalls())
            {
                ((UnityAction<T0>)oCall)(oArg0);
            }
        }
    }
}
