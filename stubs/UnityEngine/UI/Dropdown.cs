// Stand-in for UnityEngine.UI.Dropdown: its options and the chosen value (kept within the options, onValueChanged
// when it changes). No list is shown. Not Unity's code; written from the callers.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public partial class Dropdown : Selectable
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

        public DropdownEvent onValueChanged
        {
            get { return m_oOnValueChanged; }
            set { m_oOnValueChanged = value; }
        }
        #endregion
    }
}
