using UnityEngine;

namespace TBR
{
    /// <summary>
    /// The character's walk state: walks to a point or after the virtual stick, jumps, and lands.
    /// </summary>
    public class CharStateWalk : FSMCharState
    {
        #region Variables
        private const string mk_sState = "CharWalk";
        private const string mk_sWaterTag = "Water";
        private const string mk_sGoToIdle = "WalkToIdle";
        /// <summary>
        /// Height above the feet of the ray that looks for obstacles ahead.
        /// </summary>
        private const float mk_fObstacleRayHeight = 0.5f;

        /// <summary>
        /// Distance on x within which a point counts as reached.
        /// </summary>
        [SerializeField]
        protected float m_fMinDistanceForMove = 0.1f;

        [SerializeField]
        protected CharGravity m_oCharGravity;

        [SerializeField]
        private float m_fWalkSpeed = 4f;

        [SerializeField]
        private float m_fJumpSpeed = 9f;

        /// <summary>
        /// Speed on x of a jump to a side, kept until landing.
        /// </summary>
        [SerializeField]
        private float m_fJumpSideSpeed = 4f;

        /// <summary>
        /// Distance kept from an obstacle ahead.
        /// </summary>
        [SerializeField]
        private float m_fCharRadius = 0.3f;

        [SerializeField]
        private LayerMask m_lmObstacleLayer;

        /// <summary>
        /// True when the walk follows the stick: it stops when the stick comes back to the centre.
        /// </summary>
        private bool m_bStickWalk;
        private float m_fAirSpeedX;
        private float m_fLastGroundedHeight;
        #endregion

        #region Methods
        protected override void SetupStateType()
        {
            m_sState = mk_sState;
        }

        protected override void SetupStateInternal(ref FSMCharController.FSMCharControllerMoveEvent OnMoveEvent, ref FSMCharController.FSMCharControllerJumpEvent OnJumpEvent)
        {
            base.SetupStateInternal(ref OnMoveEvent, ref OnJumpEvent);

            OnMoveEvent += MoveCommand;
            OnJumpEvent += JumpCommand;
            m_oCharData.m_bMoving = false;
            m_fLastGroundedHeight = Position.y;
        }

        /// <summary>
        /// Carries out the order given while standing, then moves.
        /// </summary>
        public override void UpdateTransitionIn()
        {
            base.UpdateTransitionIn();
            if (m_oCharData.m_bMovePending)
            {
                m_oCharData.m_bMovePending = false;
                MoveCommand(PointToReach);
            }
            if (m_oCharData.m_bJumpPending)
            {
                m_oCharData.m_bJumpPending = false;
                JumpCommand(m_oCharData.m_eJumpDirection);
            }
            UpdateMovement();
        }

        public override void UpdateState()
        {
            base.UpdateState();
            UpdateMovement();
        }

        public override void Reset()
        {
            base.Reset();

            m_oCharGravity.Reset();
            m_fAirSpeedX = 0f;
            m_bStickWalk = false;
            m_oAnimator.ResetTrigger(mk_sGoToIdle);
        }

        /// <summary>
        /// Starts walking to PointToReach.
        /// </summary>
        protected void InternalGoToPoint()
        {
            m_oCharData.m_bMoving = true;
            m_bStickWalk = false;
        }

        /// <summary>
        /// Walks to PointToReach; an order given while the stick is pushed sideways follows the stick.
        /// </summary>
        protected virtual void MoveCommand(Vector3 vPosition)
        {
            InternalGoToPoint();
            m_bStickWalk = UsingVS && VSDirection.x != 0f;
        }

        /// <summary>
        /// Jumps only from the ground: up, or to a side at m_fJumpSideSpeed.
        /// </summary>
        protected virtual void JumpCommand(FSMCharController.JumpDirection eDirection)
        {
            if (m_oCharGravity.IsGrounded)
            {
                m_oCharGravity.VerticalSpeed = m_fJumpSpeed;
                if (eDirection == FSMCharController.JumpDirection.RIGHT)
                {
                    m_fAirSpeedX = m_fJumpSideSpeed;
                }
                else if (eDirection == FSMCharController.JumpDirection.LEFT)
                {
                    m_fAirSpeedX = -m_fJumpSideSpeed;
                }
                else
                {
                    m_fAirSpeedX = 0f;
                }
            }
        }

        /// <summary>
        /// Called when something ahead stops the character; fCorrectX puts it back out.
        /// </summary>
        protected virtual void InternalForwardCollision(float fCorrectX)
        {
            Position += new Vector3(fCorrectX, 0f, 0f);
            m_oCharData.m_bMoving = false;
            m_fAirSpeedX = 0f;
        }

        protected virtual void PlayGroundedSound()
        {
        }

        protected virtual void PlayEnterInWaterSound()
        {
        }

        /// <summary>
        /// Called when the point is reached.
        /// </summary>
        protected virtual void MovingFinished()
        {
            m_oCharData.m_bMoving = false;
        }

        /// <summary>
        /// One step: along x (a side jump's speed in the air, else the walk), stopped by obstacles;
        /// then gravity, with the landing sound when the ground is reached.
        /// </summary>
        private void UpdateMovement()
        {
            float fDeltaTime = Time.deltaTime;
            float fStepX = 0f;
            if (m_fAirSpeedX != 0f)
            {
                fStepX = m_fAirSpeedX * fDeltaTime;
            }
            else if (m_oCharData.m_bMoving)
            {
                float fToGo = PointToReach.x - Position.x;
                if (m_bStickWalk && VSDirection.x == 0f)
                {
                    m_oCharData.m_bMoving = false;
                }
                else if (Mathf.Abs(fToGo) <= m_fMinDistanceForMove)
                {
                    MovingFinished();
                }
                else
                {
                    fStepX = Mathf.Sign(fToGo) * Mathf.Min(m_fWalkSpeed * fDeltaTime, Mathf.Abs(fToGo));
                }
            }

            if (fStepX != 0f)
            {
                float fDirection = Mathf.Sign(fStepX);
                RaycastHit oHit;
                if (Physics.Raycast(Position + Vector3.up * mk_fObstacleRayHeight, new Vector3(fDirection, 0f, 0f), out oHit, m_fCharRadius + Mathf.Abs(fStepX), m_lmObstacleLayer))
                {
                    InternalForwardCollision(oHit.point.x - fDirection * m_fCharRadius - Position.x);
                }
                else
                {
                    Position += new Vector3(fStepX, 0f, 0f);
                }
            }

            bool bWasGrounded = m_oCharGravity.IsGrounded;
            m_oCharGravity.UpdateComponent(fDeltaTime);
            if (m_oCharGravity.IsGrounded)
            {
                if (!bWasGrounded)
                {
                    m_fAirSpeedX = 0f;
                    if (m_oCharGravity.NearestGround.CompareTag(mk_sWaterTag))
                    {
                        PlayEnterInWaterSound();
                    }
                    else
                    {
                        PlayGroundedSound();
                    }
                }
                m_fLastGroundedHeight = Position.y;

                // Standing on the ground with no order and the stick at rest: the idle state.
                if (!m_bTriggerChangeRequested && !m_oCharData.m_bMoving && m_fAirSpeedX == 0f && VSDirection == Vector3.zero)
                {
                    SetTrigger(mk_sGoToIdle);
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// True while the virtual stick drives the walk.
        /// </summary>
        protected bool UsingVS
        {
            get { return m_oCharData.m_bUsingVS; }
        }

        /// <summary>
        /// The virtual stick's direction.
        /// </summary>
        protected Vector3 VSDirection
        {
            get { return m_oCharData.m_v3VSDirection; }
        }

        /// <summary>
        /// Where the walk goes.
        /// </summary>
        protected Vector3 PointToReach
        {
            get { return m_oCharData.m_v3PointToReach; }
            set { m_oCharData.m_v3PointToReach = value; }
        }

        /// <summary>
        /// Height of the character when it last stood on the ground.
        /// </summary>
        protected float LastGroundedHeight
        {
            get { return m_fLastGroundedHeight; }
        }
        #endregion
    }
}
