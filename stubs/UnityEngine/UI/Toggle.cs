// Stand-in for UnityEngine.UI.Toggle: isOn, onValueChanged when it changes, and a click or submit on an active,
// interactable toggle flips it. Not Unity's code; written from the callers.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public partial class ToggleEvent : UnityEvent<bool>
        {
        }

        #region Variables
        [SerializeField]
        private bool m_bIsOn;
        [SerializeField]
        private ToggleEvent m_oOnValueChanged = new ToggleEvent();
        #endregion

        #region Methods
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                Flip();
            }
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            Flip();
        }

        private void Flip()
        {
            if (IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }
        #endregion

        #region Properties
        public bool isOn
        {
            get { return m_bIsOn; }
            // This setter only stores a changed value and raises onValueChanged; unlike Unity's
            // Toggle, it consults no toggle group and updates no checkmark graphic.
            set
            {
                if (m_bIsOn != value)
                {
                    m_bIsOn = value;
                    m_oOnValueChanged.Invoke(value);
                }
            }
        }

        public ToggleEvent onValueChanged
        {
            get { return m_oOnValueChanged; }
            set { m_oOnValueChanged = value; }
        }
        #endregion
    }
}
