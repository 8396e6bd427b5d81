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

        private Vector3 m_v3Position;
        #endregion

        #region Methods
        /// <summary>
        /// Sets an Animator trigger that leads to another state.
        /// </summary>
        protected void SetTrigger(string sTrigger)
        {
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
        }
        #endregion

        #region Properties
        /// <summary>
        /// The character's position as the state keeps it.
        /// </summary>
        protected Vector3 Position
        {
            get { return m_v3Position; }
            set { m_v3Position = value; }
        }
        #endregion
    }
}
