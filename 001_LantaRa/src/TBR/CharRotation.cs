using UnityEngine;

namespace TBR
{
    /// <summary>
    /// Turns the character towards where it goes; UpdateComponent runs it each step.
    /// </summary>
    public class CharRotation : BaseCharComponent
    {
        #region Variables
        /// <summary>
        /// Turn about y that faces the character right; left is its opposite.
        /// </summary>
        private const float mk_fFacingRightYaw = 90f;

        [SerializeField]
        private Transform m_oCharTransform;

        /// <summary>
        /// Degrees per second.
        /// </summary>
        [SerializeField]
        private float m_fRotationSpeed = 540f;

        private Vector3 m_v3LastPosition;
        private float m_fTargetYaw = mk_fFacingRightYaw;
        #endregion

        #region Methods
        private void Awake()
        {
            m_v3LastPosition = m_oCharTransform.position;
        }

        public override void UpdateComponent(float fDT)
        {
            Vector3 v3Position = m_oCharTransform.position;
            float fMoveX = v3Position.x - m_v3LastPosition.x;
            m_v3LastPosition = v3Position;
            if (fMoveX != 0f)
            {
                m_fTargetYaw = fMoveX > 0f ? mk_fFacingRightYaw : -mk_fFacingRightYaw;
            }

            float fYaw = m_oCharTransform.eulerAngles.y;
            float fMaxTurn = m_fRotationSpeed * fDT;
            fYaw += Mathf.Clamp(Mathf.DeltaAngle(fYaw, m_fTargetYaw), -fMaxTurn, fMaxTurn);
            m_oCharTransform.rotation = Quaternion.Euler(0f, fYaw, 0f);
        }
        #endregion
    }
}
