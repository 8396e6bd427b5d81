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
    }
}
