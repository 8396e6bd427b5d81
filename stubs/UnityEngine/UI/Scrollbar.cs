// Stand-in for UnityEngine.UI.Scrollbar: keeps its value. Not Unity's code; written from the callers.
namespace UnityEngine.UI
{
    public partial class Scrollbar : Selectable
    {
        #region Variables
        [SerializeField]
        private float m_fValue;
        #endregion

        #region Properties
        /// <summary>
        /// Kept within 0..1.
        /// </summary>
        public float value
        {
            get { return m_fValue; }
            set { m_fValue = Mathf.Clamp01(value); }
        }
        #endregion
    }
}
