using UnityEngine;

namespace TBR
{
    /// <summary>
    /// A character's state machine, which hands the move and jump commands to the current state.
    /// </summary>
    public class FSMCharController : FSMController
    {
        #region Internal types
        public delegate void FSMCharControllerMoveEvent(Vector3 vPosition);
        public delegate void FSMCharControllerJumpEvent(JumpDirection eDirection);

        public enum JumpDirection
        {
            UP,
            LEFT,
            RIGHT
        }
        #endregion

        #region Variables
        [SerializeField]
        private FSMCharState[] m_aoStates;

        /// <summary>
        /// The transform that the states move.
        /// </summary>
        [SerializeField]
        protected Transform m_oCharTransform;

        private FSMCharData m_oCharData;
        private FSMCharState m_oCurrentState;
        private bool m_bInTransition;
        private FSMCharControllerMoveEvent m_OnMoveEvent;
        private FSMCharControllerJumpEvent m_OnJumpEvent;
        #endregion

        #region Unity Methods
        protected override void Awake()
        {
            base.Awake();

            for (int i = 0; i < m_aoStates.Length; i++)
            {
                m_aoStates[i].Setup(m_oAnimator, m_oCharTransform, CharData);
            }
        }

        protected virtual void Update()
        {
            if (m_oCurrentState != null)
            {
                if (m_bInTransition)
                {
                    m_bInTransition = false;
                    m_oCurrentState.UpdateTransitionIn();
                }
                else
                {
                    m_oCurrentState.UpdateState();
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The FSM state of that name becomes the current one and takes the move and jump commands.
        /// </summary>
        protected override void StateEntered(string sState)
        {
            m_oCurrentState = null;
            m_OnMoveEvent = null;
            m_OnJumpEvent = null;

            for (int i = 0; i < m_aoStates.Length; i++)
            {
                if (m_aoStates[i].State == sState)
                {
                    m_oCurrentState = m_aoStates[i];
                    m_bInTransition = true;
                    m_oCurrentState.SetupState(ref m_OnMoveEvent, ref m_OnJumpEvent);
                    m_oCurrentState.EnterBegin(null);
                }
            }
        }

        protected override void StateExited(string sState)
        {
            if (m_oCurrentState != null && m_oCurrentState.State == sState)
            {
                m_oCurrentState.ExitBegin();
                m_oCurrentState = null;
                m_OnMoveEvent = null;
                m_OnJumpEvent = null;
            }
        }

        /// <summary>
        /// Makes the character's shared data; a subclass gives its own kind.
        /// </summary>
        protected virtual FSMCharData CreateCharData()
        {
            return new FSMCharData();
        }

        protected void Move(Vector3 vPosition)
        {
            if (m_OnMoveEvent != null)
            {
                m_OnMoveEvent(vPosition);
            }
        }

        protected void Jump(JumpDirection eDirection)
        {
            if (m_OnJumpEvent != null)
            {
                m_OnJumpEvent(eDirection);
            }
        }

        /// <summary>
        /// Puts every state back to its start.
        /// </summary>
        protected void ResetStates()
        {
            for (int i = 0; i < m_aoStates.Length; i++)
            {
                m_aoStates[i].Reset();
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The data the states share; made on first use.
        /// </summary>
        public FSMCharData CharData
        {
            get
            {
                if (m_oCharData == null)
                {
                    m_oCharData = CreateCharData();
                }
                return m_oCharData;
            }
        }
        #endregion
    }
}
