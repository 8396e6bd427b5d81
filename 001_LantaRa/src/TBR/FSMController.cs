using UnityEngine;

namespace TBR
{
    /// <summary>
    /// A state machine driven by the Animator's states (MecanimState tells it their enter and exit).
    /// </summary>
    public class FSMController : MonoBehaviour
    {
        #region Variables
        [SerializeField]
        protected Animator m_oAnimator;

        private string m_sCurrentState;
        #endregion

        #region Unity Methods
        /// <summary>
        /// Links the Animator's MecanimStates to this controller before the Animator enters a state.
        /// </summary>
        protected virtual void Awake()
        {
            foreach (MecanimState oState in m_oAnimator.GetBehaviours<MecanimState>())
            {
                oState.StateFSMController = this;
            }
        }
        #endregion

        #region Methods
        public void MecanimStateEnter(string sState)
        {
            m_sCurrentState = sState;
            StateEntered(sState);
        }

        public void MecanimStateExit(string sState)
        {
            StateExited(sState);
        }

        protected virtual void StateEntered(string sState)
        {
        }

        protected virtual void StateExited(string sState)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// The FSM state last entered; null before the first.
        /// </summary>
        public string CurrentState
        {
            get { return m_sCurrentState; }
        }
        #endregion
    }
}
