// Stand-in for UnityEngine.UI.Button: a left click or a submit on an active, interactable button invokes onClick.
// Not Unity's code; written from the callers.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public partial class ButtonClickedEvent : UnityEvent
        {
        }

        #region Variables
        [SerializeField]
        private ButtonClickedEvent m_oOnClick = new ButtonClickedEvent();
        #endregion

        #region Methods
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                Press();
            }
        }

        /// <summary>
        /// A submit only invokes onClick here; Unity's button also shows its pressed state briefly.
        /// </summary>
        public virtual void OnSubmit(BaseEventData eventData)
        {
            Press();
        }

        private void Press()
        {
            if (IsActive() && IsInteractable())
            {
                m_oOnClick.Invoke();
            }
        }
        #endregion

        #region Properties
        public ButtonClickedEvent onClick
        {
            get { return m_oOnClick; }
            set { m_oOnClick = value; }
        }
        #endregion
    }
}
