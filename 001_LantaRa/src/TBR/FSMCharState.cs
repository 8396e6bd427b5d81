using UnityEngine;
using System.Collections.Generic;

namespace TBR
{
    /// <summary>
    /// A state of a character's state machine, with the Animator state it goes with.
    /// </summary>
    public class FSMCharState : MonoBehaviour
    {
        #region Variables
        /// <summary>
        /// Name of the FSM state; set in SetupStateType.
        /// </summary>
        protected string m_sState;
        protected Animator m_oAnimator;
        /// <summary>
        /// The character's transform.
        /// </summary>
        protected Transform m_oTargetTransform;
        protected FSMCharData m_oCharData;
        /// <summary>
        /// True once a trigger has been set and its transition has not happened yet.
        /// </summary>
        protected bool m_bTriggerChangeRequested;
        #endregion

        #region Methods
        /// <summary>
        /// Called once by the controller: links the state to the character, then SetupStateType.
        /// </summary>
        public void Setup(Animator oAnimator, Transform oTargetTransform, FSMCharData oCharData)
        {
            m_oAnimator = oAnimator;
            m_oTargetTransform = oTargetTransform;
            m_oCharData = oCharData;
            SetupStateType();
        }

        /// <summary>
        /// Called by the controller each time the state is entered, before EnterBegin.
        /// </summary>
        public void SetupState(ref FSMCharController.FSMCharControllerMoveEvent OnMoveEvent, ref FSMCharController.FSMCharControllerJumpEvent OnJumpEvent)
        {
            m_bTriggerChangeRequested = false;
            SetupStateInternal(ref OnMoveEvent, ref OnJumpEvent);
        }

        /// <summary>
        /// Sets an Animator trigger that leads to another state.
        /// </summary>
        protected void SetTrigger(string sTrigger)
        {
            m_oAnimator.SetTrigger(sTrigger);
            m_bTriggerChangeRequested = true;
        }

        /// <summary>
        /// Sets the state's name and makes what it needs; run once.
        /// </summary>
        protected virtual void SetupStateType()
        {
        }

        /// <summary>
        /// Hands the state's handlers of the move and jump commands to the controller.
        /// </summary>
        protected virtual void SetupStateInternal(ref FSMCharController.FSMCharControllerMoveEvent OnMoveEvent, ref FSMCharController.FSMCharControllerJumpEvent OnJumpEvent)
        {
        }

        /// <summary>
        /// Runs on the state's first frame, UpdateState on the later ones.
        /// </summary>
        public virtual void UpdateTransitionIn()
        {
        }

        public virtual void UpdateState()
        {
        }

        public virtual void EnterBegin(Dictionary<string, string> dicData)
        {
        }

        public virtual void ExitBegin()
        {
        }

        public virtual void Reset()
        {
            m_bTriggerChangeRequested = false;
        }
        #endregion

        #region Properties
        public string State
        {
            get { return m_sState; }
        }

        /// <summary>
        /// The character's position.
        /// </summary>
        protected Vector3 Position
        {
            get { return m_oTargetTransform.position; }
            set { m_oTargetTransform.position = value; }
        }
        #endregion
    }
}
