using UnityEngine;

namespace TBR
{
    /// <summary>
    /// The character's gravity: pulls it down, stops it on the ground below it, and carries it on
    /// the moving platform it stands on.
    /// </summary>
    public class CharGravity : BaseCharComponent
    {
        #region Variables
        /// <summary>
        /// Height above the feet that the ground ray starts from, so ground a little above the feet
        /// still holds the character.
        /// </summary>
        private const float mk_fGroundRayHeight = 0.5f;

        [SerializeField]
        private Transform m_oCharTransform;

        [SerializeField]
        private float m_fGravity = 25f;

        [SerializeField]
        private LayerMask m_lmGroundLayer;

        private float m_fVerticalSpeed;
        private bool m_bGrounded;
        private GameObject m_oNearestGround;
        /// <summary>
        /// The character's parent when it stands on no moving platform.
        /// </summary>
        private Transform m_oFreeParent;
        #endregion

        #region Methods
        private void Awake()
        {
            m_oFreeParent = m_oCharTransform.parent;
        }

        public override void UpdateComponent(float fDT)
        {
            Vector3 v3Position = m_oCharTransform.position;
            RaycastHit oHit;
            bool bGroundBelow = Physics.Raycast(v3Position + Vector3.up * mk_fGroundRayHeight, Vector3.down, out oHit, Mathf.Infinity, m_lmGroundLayer);
            m_oNearestGround = bGroundBelow ? oHit.collider.gameObject : null;

            m_fVerticalSpeed -= m_fGravity * fDT;
            v3Position.y += m_fVerticalSpeed * fDT;
            m_bGrounded = bGroundBelow && m_fVerticalSpeed <= 0f && v3Position.y <= oHit.point.y;
            if (m_bGrounded)
            {
                v3Position.y = oHit.point.y;
                m_fVerticalSpeed = 0f;
            }
            m_oCharTransform.position = v3Position;

            MovingPlatform oPlatform = m_bGrounded ? m_oNearestGround.GetComponentInParent<MovingPlatform>() : null;
            Transform oParent = oPlatform != null ? oPlatform.transform : m_oFreeParent;
            if (m_oCharTransform.parent != oParent)
            {
                m_oCharTransform.SetParent(oParent, true);
            }
        }

        public override void Reset()
        {
            m_fVerticalSpeed = 0f;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The ground object nearest below the character; null when none.
        /// </summary>
        public GameObject NearestGround
        {
            get { return m_oNearestGround; }
        }

        public bool IsGrounded
        {
            get { return m_bGrounded; }
        }

        /// <summary>
        /// Upward speed; a jump sets it.
        /// </summary>
        public float VerticalSpeed
        {
            get { return m_fVerticalSpeed; }
            set { m_fVerticalSpeed = value; }
        }
        #endregion
    }
}
