// Stand-in for UnityEngine.UI.Dropdown: its options and the chosen value (kept within the options, onValueChanged
// when it changes); a click or submit opens the list (a copy of its template with one item per option), a click or
// submit on an item chooses that option and closes the list, cancel closes it. Not Unity's code; written from the callers.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Dropdown : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public partial class OptionData
        {
            #region Variables
            [SerializeField]
            private string m_sText;
            #endregion

            #region Methods
            public OptionData()
            {
            }

            public OptionData(string text)
            {
                m_sText = text;
            }
            #endregion

            #region Properties
            public string text
            {
                get { return m_sText; }
                set { m_sText = value; }
            }
            #endregion
        }

        [Serializable]
        public partial class DropdownEvent : UnityEvent<int>
        {
        }

        #region Variables
        [SerializeField]
        private List<OptionData> m_aoOptions = new List<OptionData>();
        [SerializeField]
        private int m_iValue;
        [SerializeField]
        private DropdownEvent m_oOnValueChanged = new DropdownEvent();

        /// <summary>
        /// The list's template (inactive): it holds an item, a Toggle, copied once per option.
        /// </summary>
        [SerializeField]
        private RectTransform m_oTemplate;

        [NonSerialized]
        private GameObject m_oList;
        [NonSerialized]
        private readonly List<Toggle> m_aoItems = new List<Toggle>();
        #endregion

        #region Methods
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Show();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            Show();
        }

        /// <summary>
        /// Opens the list beside the template: "Item N: text" for each option, the chosen one on, each item leading
        /// up and down to its neighbours.
        /// </summary>
        public void Show()
        {
            if (!IsActive() || !IsInteractable() || m_oList != null || m_oTemplate == null)
            {
                return;
            }
            m_oList = Object.Instantiate(m_oTemplate.gameObject);
            m_oList.name = "Dropdown List";
            m_oList.transform.SetParent(m_oTemplate.transform.parent, false);
            Toggle oItemTemplate = m_oList.GetComponentInChildren<Toggle>(true);
            m_aoItems.Clear();
            for (int i = 0; i < m_aoOptions.Count; i++)
            {
                Toggle oItem = Object.Instantiate(oItemTemplate);
                oItem.name = "Item " + i + ": " + m_aoOptions[i].text;
                Text oLabel = oItem.GetComponentInChildren<Text>(true);
                if (oLabel != null)
                {
                    oLabel.text = m_aoOptions[i].text;
                }
                oItem.transform.SetParent(oItemTemplate.transform.parent, false);
                oItem.isOn = i == m_iValue;
                oItem.onValueChanged.AddListener(delegate { OnSelectItem(oItem); });
                m_aoItems.Add(oItem);
            }
            for (int i = 0; i < m_aoItems.Count; i++)
            {
                Navigation oNavigation = new Navigation();
                oNavigation.mode = Navigation.Mode.Explicit;
                oNavigation.selectOnUp = i > 0 ? m_aoItems[i - 1] : null;
                oNavigation.selectOnDown = i + 1 < m_aoItems.Count ? m_aoItems[i + 1] : null;
                m_aoItems[i].navigation = oNavigation;
            }
            oItemTemplate.gameObject.SetActive(false);
            m_oList.SetActive(true);
        }

        /// <summary>
        /// Closes the list (if open) and selects the dropdown.
        /// </summary>
        public void Hide()
        {
            if (m_oList != null)
            {
                Object.Destroy(m_oList);
                m_oList = null;
            }
            Select();
        }

        private void OnSelectItem(Toggle oItem)
        {
            if (!oItem.isOn)
            {
                oItem.isOn = true;
            }
            int iIndex = m_aoItems.IndexOf(oItem);
            if (iIndex >= 0)
            {
                value = iIndex;
            }
            Hide();
        }
        #endregion

        #region Properties
        public List<OptionData> options
        {
            get { return m_aoOptions; }
            set { m_aoOptions = value; }
        }

        /// <summary>
        /// Index of the chosen option, kept within 0 and the last option.
        /// </summary>
        public int value
        {
            get { return m_iValue; }
            set
            {
                int iValue = Mathf.Clamp(value, 0, Mathf.Max(0, m_aoOptions.Count - 1));
                if (iValue != m_iValue)
                {
                    m_iValue = iValue;
                    m_oOnValueChanged.Invoke(iValue);
                }
            }
        }

        public RectTransform template
        {
            get { return m_oTemplate; }
            set { m_oTemplate = value; }
        }

        public DropdownEvent onValueChanged
        {
            get { return m_oOnValueChanged; }
            set { m_oOnValueChanged = value; }
        }
        #endregion
    }
}
