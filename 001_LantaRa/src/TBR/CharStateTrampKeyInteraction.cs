/*
 * The tramp collects the key held in its shared data on entering this state, clears that reference
 * and at once sets the trigger back to walking; Reset clears that trigger again.
 */
using System.Collections.Generic;

namespace TBR
{
    /// <summary>
    /// The tramp takes the key it reached (FSMTrampData.m_oKey), then walks again.
    /// </summary>
    public class CharStateTrampKeyInteraction : FSMCharState
    {
        #region Variables
        private const string mk_sState = "CharKeyInteraction";
        private const string mk_sGoToWalk = "WalkFromKey";
        #endregion

        #region Methods
        protected override void SetupStateType()
        {
            m_sState = mk_sState;
        }

        public override void EnterBegin(Dictionary<string, string> dicData)
        {
            base.EnterBegin(dicData);

            // This cast throws unless the character's data is an FSMTrampData.
            FSMTrampData oTrampData = (FSMTrampData)m_oCharData;
            oTrampData.m_oKey.Collect();
            oTrampData.m_oKey = null;
            SetTrigger(mk_sGoToWalk);
        }

        public override void Reset()
        {
            base.Reset();

            m_oAnimator.ResetTrigger(mk_sGoToWalk);
        }
        #endregion
    }
}
