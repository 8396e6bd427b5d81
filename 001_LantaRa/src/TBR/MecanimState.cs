using UnityEngine;

// Allows to debug the state machine


namespace TBR
{
	/// <summary>
	/// Forwards Mecanim enter and exit of this state to the FSM under the name m_sFSMState.
	/// </summary>
	public class MecanimState : StateMachineBehaviour
	{
		// FSM name
		[SerializeField]	private string m_sFSMState = string.Empty;
        [SerializeField]    private bool   m_bDebug    = false;

        private FSMController m_oFSMController = null;

		public FSMController StateFSMController {
			set {
				if( m_oFSMController != value )
				{
					m_oFSMController = value;
				}
			}
		}

		// Only enters in state when it's in the top layer. But checking if it has a mecanim state such as override makes
		// it want to enter in the state.
		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// StateFSMController must be set before the animator enters this state.
			m_oFSMController.MecanimStateEnter(m_sFSMState);
		}

		// OnStateExit is called when a transition ends and the state machine finishes evaluating this state.
		override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) // OnLeaveState
		{
			m_oFSMController.MecanimStateExit(m_sFSMState);
		}
	}
}
