using UnityEngine;

namespace LantaRa.InputSystem
{
    /// <summary>
    /// The on-screen virtual stick: a base shown where the stick's touch began and a knob that follows the finger up
    /// to the stick's radius. It sets itself on its StickManager.
    /// </summary>
    public class StickGUIInterface : MonoBehaviour
    {
        #region Variables
        [SerializeField]
        private StickManager m_oStickManager;

        /// <summary>
        /// The stick's base and knob (may be null: the stick then works unseen).
        /// </summary>
        [SerializeField]
        private RectTransform m_oBase;

        [SerializeField]
        private RectTransform m_oKnob;

        /// <summary>
        /// Screen pixels from the centre at which the stick is fully pushed.
        /// </summary>
        [SerializeField]
        private float m_fRadius = 100f;

        private Vector3 m_v3Center;
        private bool m_bShown;

        /// <summary>
        /// Set by the first touch: the stick is drawn only once touches are in use.
        /// </summary>
        private bool m_bEnabled;
        #endregion

        #region Methods
        void Awake()
        {
            m_oStickManager.StickGUIInterface = this;
            HideVirtualStick();
        }

        public void EnableGUI()
        {
            m_bEnabled = true;
        }

        /// <summary>
        /// Shows the stick centred on the screen position.
        /// </summary>
        public void ShowVirtualStick(Vector3 v3Center)
        {
            m_v3Center = v3Center;
            m_bShown = true;
            if (m_bEnabled && m_oBase != null)
            {
                m_oBase.gameObject.SetActive(true);
                m_oBase.position = v3Center;
            }
        }

        public void HideVirtualStick()
        {
            m_bShown = false;
            if (m_oBase != null)
            {
                m_oBase.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Moves the stick's knob towards the screen position and gives the stick's direction: the offset from the
        /// centre over the radius, at most 1 long. While the stick is hidden the finger is where it will be centred
        /// (StickManager moves the stick before it shows it), so the direction is zero.
        /// </summary>
        public Vector3 MoveVirtualStickGUI(Vector3 v3ScreenPosition)
        {
            if (!m_bShown)
            {
                m_v3Center = v3ScreenPosition;
            }
            Vector3 v3Offset = Vector3.ClampMagnitude(v3ScreenPosition - m_v3Center, m_fRadius);
            v3Offset.z = 0f;
            if (m_oKnob != null)
            {
                m_oKnob.position = m_v3Center + v3Offset;
            }
            return v3Offset / m_fRadius;
        }
        #endregion
    }
}
