using UnityEngine;

namespace TBR
{
    /// <summary>
    /// The tramp's idle state: it stands on the ground; an order, the stick pushed or the ground gone takes it into
    /// the walk state, which carries out the order.
    /// </summary>
    public class CharStateTrampIdle : FSMCharState
    {
        #region Variables
        private const string mk_sState = "CharIdle";
        private const string mk_sGoToWalk = "IdleToWalk";
        /// <summary>
        /// Animator float that picks the idle animation.
        /// </summary>
        private const string mk_sRandomIdle = "RandomIdle";

        [SerializeField]
        private int m_iIdleAnimationCount = 3;

        [SerializeField]
        private CharGravity m_oCharGravity;

        private readonly System.Random m_oRandom = new System.Random();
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
        }

        public override void UpdateTransitionIn()
        {
            base.UpdateTransitionIn();
            UpdateStanding();
        }

        public override void UpdateState()
        {
            base.UpdateState();
            UpdateStanding();
        }

        public override void Reset()
        {
            base.Reset();

            m_oCharData.m_bMovePending = false;
            m_oCharData.m_bJumpPending = false;
            m_oAnimator.ResetTrigger(mk_sGoToWalk);
        }

        /// <summary>
        /// Plays one of the idle animations at random; called from an animation event.
        /// </summary>
        public void RandomIdle()
        {
            m_oAnimator.SetFloat(mk_sRandomIdle, m_oRandom.Next(m_iIdleAnimationCount));
        }

        private void MoveCommand(Vector3 v3Position)
        {
            m_oCharData.m_bMovePending = true;
            GoToWalk();
        }

        private void JumpCommand(FSMCharController.JumpDirection eDirection)
        {
            m_oCharData.m_bJumpPending = true;
            m_oCharData.m_eJumpDirection = eDirection;
            GoToWalk();
        }

        /// <summary>
        /// Keeps the tramp on the ground (and on the platform it stands on); walks when the ground is gone or the
        /// stick is pushed.
        /// </summary>
        private void UpdateStanding()
        {
            m_oCharGravity.UpdateComponent(Time.deltaTime);
            if (!m_oCharGravity.IsGrounded || m_oCharData.m_v3VSDirection != Vector3.zero)
            {
                GoToWalk();
            }
        }

        private void GoToWalk()
        {
            if (!m_bTriggerChangeRequested)
            {
                SetTrigger(mk_sGoToWalk);
            }
        }
        #endregion
    }
}
