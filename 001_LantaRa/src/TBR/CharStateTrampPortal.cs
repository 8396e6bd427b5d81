using System.Collections.Generic;
using UnityEngine;

namespace TBR
{
    /// <summary>
    /// The tramp goes into the portal it walked to (FSMTrampData.m_oTargetPortal) and comes out at its destination
    /// portal; it walks again once the stick no longer points up (so a held stick does not take it straight back).
    /// </summary>
    public class CharStateTrampPortal : FSMCharState
    {
        #region Variables
        private const string mk_sState = "CharPortalIn";
        private const string mk_sGoToWalk = "WalkFromPortal";

        [SerializeField]
        private Statistics m_oStats;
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
            Position = oTrampData.m_oTargetPortal.DestinationPortal.PointToReach;
            oTrampData.m_v3PointToReach = Position;
            oTrampData.m_bMoving = false;
            oTrampData.m_oTargetPortal = null;
            m_oStats.EnterInPortal();
        }

        public override void UpdateTransitionIn()
        {
            base.UpdateTransitionIn();
            CheckGoToWalk();
        }

        public override void UpdateState()
        {
            base.UpdateState();
            CheckGoToWalk();
        }

        public override void Reset()
        {
            base.Reset();

            m_oAnimator.ResetTrigger(mk_sGoToWalk);
        }

        private void CheckGoToWalk()
        {
            if (!m_bTriggerChangeRequested && m_oCharData.m_v3VSDirection.y <= 0f)
            {
                SetTrigger(mk_sGoToWalk);
            }
        }
        #endregion
    }
}
