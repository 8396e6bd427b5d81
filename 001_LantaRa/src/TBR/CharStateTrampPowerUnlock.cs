/*
 * On entry the tramp unlocks the mask held in its shared data, drops that reference and sets the
 * trigger back to walking straight away; Reset clears that trigger so no pending one is left set.
 */
using System.Collections.Generic;

namespace TBR
{
    /// <summary>
    /// The tramp takes the mask it walked to (FSMTrampData.m_oPowerUnlock), then walks again.
    /// </summary>
    public class CharStateTrampPowerUnlock : FSMCharState
    {
        #region Variables
        private const string mk_sState = "CharPowerUnlock";
        private const string mk_sGoToWalk = "WalkFromPA";
        #endregion

        #region Methods
        protected override void SetupStateType()
        {
            m_sState = mk_sState;
        }

        public override void EnterBegin(Dictionary<string, string> dicData)
        {
            base.EnterBegin(dicData);

            FSMTrampData oTrampData = (FSMTrampData)m_oCharData;
            // A mask must be stored before entry, as it is used here with no null check.
            oTrampData.m_oPowerUnlock.Unlock();
            oTrampData.m_oPowerUnlock = null;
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
