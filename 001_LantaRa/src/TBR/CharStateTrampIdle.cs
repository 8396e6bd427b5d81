using UnityEngine;

namespace TBR
{
    /// <summary>
    /// The tramp's idle state.
    /// </summary>
    public class CharStateTrampIdle : FSMCharState
    {
        #region Variables
        private const string mk_sState = "CharIdle";
        /// <summary>
        /// Animator float that picks the idle animation.
        /// </summary>
        private const string mk_sRandomIdle = "RandomIdle";

        [SerializeField]
        private int m_iIdleAnimationCount = 3;

        private readonly System.Random m_oRandom = new System.Random();
        #endregion

        #region Methods
        protected override void SetupStateType()
        {
            m_sState = mk_sState;
        }

        /// <summary>
        /// Plays one of the idle animations at random; called from an animation event.
        /// </summary>
        public void RandomIdle()
        {
            m_oAnimator.SetFloat(mk_sRandomIdle, m_oRandom.Next(m_iIdleAnimationCount));
        }
        #endregion
    }
}
