// Stand-in for the state machine of Unity's Animator controller (the asset a scene gives an Animator): its states with
// their StateMachineBehaviours, the transitions that a trigger takes, and GetBehaviours. A scene builder fills it in
// (AddControllerState, AddControllerTransition: not Unity's API) as the controller asset would; no clip is played.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class Animator
    {
        #region Fields
        [System.NonSerialized] private readonly Dictionary<string, StateMachineBehaviour[]> m_oControllerStates = new Dictionary<string, StateMachineBehaviour[]>();
        [System.NonSerialized] private readonly Dictionary<string, string> m_oControllerTransitions = new Dictionary<string, string>();
        [System.NonSerialized] private string m_sEntryState;
        [System.NonSerialized] private string m_sCurrentState;
        #endregion

        #region Controller
        /// <summary>A state of the controller and its behaviours; the first state added is the entry state.</summary>
        public void AddControllerState(string sName, params StateMachineBehaviour[] aoBehaviours)
        {
            m_oControllerStates[sName] = aoBehaviours;
            if (m_sEntryState == null)
            {
                m_sEntryState = sName;
            }
        }

        /// <summary>The trigger takes the controller from one state to another (or to itself).</summary>
        public void AddControllerTransition(string sFrom, string sTrigger, string sTo)
        {
            m_oControllerTransitions[sFrom + "\n" + sTrigger] = sTo;
        }

        /// <summary>The controller's current state; null before the first update.</summary>
        public string CurrentControllerState
        {
            get { return m_sCurrentState; }
        }
        #endregion

        #region Animator
        /// <summary>Every behaviour of the controller's states of that type.</summary>
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            List<T> aoResult = new List<T>();
            foreach (StateMachineBehaviour[] aoBehaviours in m_oControllerStates.Values)
            {
                foreach (StateMachineBehaviour oBehaviour in aoBehaviours)
                {
                    if (oBehaviour is T && !aoResult.Contains((T)oBehaviour))
                    {
                        aoResult.Add((T)oBehaviour);
                    }
                }
            }
            return aoResult.ToArray();
        }

        /// <summary>
        /// Each frame: enters the entry state first; then a set trigger with a transition from the current state is used
        /// up, the state's behaviours get OnStateExit and the next state's get OnStateEnter.
        /// </summary>
        private void Update()
        {
            if (m_sCurrentState == null)
            {
                if (m_sEntryState != null)
                {
                    EnterControllerState(m_sEntryState);
                }
                return;
            }
            foreach (string sTrigger in new List<string>(m_oTriggers))
            {
                string sNext;
                if (m_oControllerTransitions.TryGetValue(m_sCurrentState + "\n" + sTrigger, out sNext))
                {
                    m_oTriggers.Remove(sTrigger);
                    foreach (StateMachineBehaviour oBehaviour in m_oControllerStates[m_sCurrentState])
                    {
                        oBehaviour.OnStateExit(this, new AnimatorStateInfo(), 0);
                    }
                    EnterControllerState(sNext);
                    return;
                }
            }
        }

        private void EnterControllerState(string sName)
        {
            m_sCurrentState = sName;
            foreach (StateMachineBehaviour oBehaviour in m_oControllerStates[sName])
            {
                oBehaviour.OnStateEnter(this, new AnimatorStateInfo(), 0);
            }
        }
        #endregion
    }
}
