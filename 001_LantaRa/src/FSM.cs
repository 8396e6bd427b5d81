/*
 * Finite state machine base for MonoBehaviours. States are keyed by name, and each has enter,
 * update and exit events plus a dictionary of outgoing transitions keyed by target state name. A
 * subclass registers states with AddState, then transitions with AddTransition (both ends must
 * already exist), then calls SetEntryState. After that, Update forwards each frame to the current
 * state. GoToState moves only along a registered transition, while ResetAndGoToState jumps to any
 * state. Bad names are logged with Debug.LogError and ignored instead of throwing.
 */
using UnityEngine;
using System.Collections.Generic;

public class FSM : MonoBehaviour 
{
    #region internal classes
    /// <summary>
    /// One edge from a state: the target state object and an optional callback run during GoToState
    /// between the old state's exit and the new state's enter.
    /// </summary>
    public class FSM_Transition
    {
        public FSM_State m_oNextState;
        public event FSMTransitionEvent OnTrasition;

        public void ExecuteTransition()
        {
            if (OnTrasition != null)
            {
                OnTrasition();
            }
        }
    }

    public class FSM_State
    {
        /// <summary>
        /// Keyed by target state name; the dictionary is created by FSM.AddState, so a state built
        /// another way has it null.
        /// </summary>
        public Dictionary<string, FSM_Transition> m_aoTransition;
        public string m_sStateName; 
        public event FSMStateEvent OnStateEnter;        
        public event FSMStateEvent OnStateUpdate;
        public event FSMStateEvent OnStateExit;

        /// <summary>
        /// A duplicate target name is logged and rejected, and the first transition is kept.
        /// </summary>
        public void AddTransition(string sToState, FSM_State oToState, FSMTransitionEvent oOnTransition)
        {
            if(m_aoTransition.ContainsKey(sToState))
            {
                Debug.LogError("FSM AddTransition Error - Duplicated transition " + sToState);
                return;
            }

            FSM_Transition oNewTransition = new FSM_Transition();
            oNewTransition.m_oNextState = oToState;
            // Adding a null delegate leaves the event null, so ExecuteTransition then does
            // nothing.
            oNewTransition.OnTrasition += oOnTransition;

            m_aoTransition.Add(sToState, oNewTransition);
        }

        public void Enter()
        {
            if (OnStateEnter != null)
            {
                OnStateEnter();
            }
        }

        public void Exit()
        {
            if (OnStateExit != null)
            {
                OnStateExit();
            }
        }

        public void Update()
        {
            if (OnStateUpdate != null)
            {
                OnStateUpdate();
            }
        }
    }

    public delegate void FSMStateEvent();
    public delegate void FSMTransitionEvent();
    #endregion

    protected FSM_State m_oCurrentState;
    private Dictionary<string, FSM_State> m_oaFSMStates = new Dictionary<string, FSM_State>();

    #region Monobehaviour Events
    protected virtual void Start()
    {
        
    }

    /// <summary>
    /// Does nothing until an entry state is set.
    /// </summary>
    protected virtual void Update()
    {
        if (m_oCurrentState != null)
        {
            m_oCurrentState.Update();
        }
    }
    #endregion

    #region Public Methods
    protected void SetEntryState(string sEntryState)
    {
        if (!m_oaFSMStates.ContainsKey(sEntryState))
        {
            Debug.LogError("FSM SetEntryState Error - Missing state " + sEntryState);
            return;
        }
        m_oCurrentState = m_oaFSMStates[sEntryState];
        m_oCurrentState.Enter();
    }

    protected void GoToState(string sNextSate)
    {
        if (!m_oaFSMStates.ContainsKey(sNextSate))
        {
            Debug.LogError("FSM GoToState Error - Missing state " + sNextSate);
            return;
        }

        // Requires a current state, so SetEntryState or ResetAndGoToState must have run first.
        if (!m_oCurrentState.m_aoTransition.ContainsKey(sNextSate))
        {
            Debug.LogError("FSM GoToState Error - Missing transition from state " + m_oCurrentState.m_sStateName + " to state " + sNextSate);
            return;
        }

        // The order is fixed: for a move from A to B, A exits, the A-to-B callback runs, B becomes
        // current, then B enters.
        m_oCurrentState.Exit();
        m_oCurrentState.m_aoTransition[sNextSate].ExecuteTransition();
        m_oCurrentState = m_oaFSMStates[sNextSate];
        m_oCurrentState.Enter();
    }

    /// <summary>
    /// Skips the current state's exit and the transition check, so it works from any state,
    /// including before an entry state is set.
    /// </summary>
    protected void ResetAndGoToState(string sNextState)
    {
        if (!m_oaFSMStates.ContainsKey(sNextState))
        {
            Debug.LogError("FSM GoToState Error - Missing state " + sNextState);
            return;
        }
        m_oCurrentState = m_oaFSMStates[sNextState];
        m_oCurrentState.Enter();
    }

    /// <summary>
    /// False when there is no current state, when the target is unknown, or when there is no edge
    /// to it.
    /// </summary>
    protected bool IsTransitionPermitted(string sNextSate)
    {
        if (m_oCurrentState != null && m_oaFSMStates.ContainsKey(sNextSate) && m_oCurrentState.m_aoTransition.ContainsKey(sNextSate))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Duplicate names are logged and rejected; any of the three callbacks may be null.
    /// </summary>
    protected void AddState(string sStateName, FSMStateEvent oOnEnter, FSMStateEvent oOnUpdate, FSMStateEvent oOnExit)
    {
        if (m_oaFSMStates.ContainsKey(sStateName))
        {
            Debug.LogError("FSM AddState Error - Duplicated state " + sStateName + " added to the same class");
            return;
        }

        FSM_State oNewState = new FSM_State();
        oNewState.OnStateEnter += oOnEnter;
        oNewState.OnStateUpdate += oOnUpdate;
        oNewState.OnStateExit += oOnExit;
        oNewState.m_aoTransition = new Dictionary<string, FSM_Transition>();
        oNewState.m_sStateName = sStateName;
        m_oaFSMStates.Add(sStateName, oNewState);
    }

    /// <summary>
    /// The edge is stored on the source state, keyed by the target name; the callback defaults to
    /// null.
    /// </summary>
    protected void AddTransition(string sFromState, string sToState, FSMTransitionEvent oOnTransition = null)
    {
        if(!m_oaFSMStates.ContainsKey(sFromState) || !m_oaFSMStates.ContainsKey(sToState))
        {
            Debug.LogError("FSM AddTransition Error - FromState or ToState doesn't exist");
            return;
        }

        m_oaFSMStates[sFromState].AddTransition(sToState, m_oaFSMStates[sToState], oOnTransition);
    }

    /// <summary>
    /// Compares by reference with the current state, so an unknown name returns false.
    /// </summary>
    protected bool IsInState(string sStateName)
    {
        if (m_oaFSMStates.ContainsKey(sStateName) && m_oaFSMStates[sStateName] == m_oCurrentState)
        {
            return true;
        }
        return false;
    }
    #endregion
}
