// Stand-in for Unity's UnityEngine.Animator, AnimatorStateInfo and StateMachineBehaviour: parameters and triggers are kept, no state machine runs.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial struct AnimatorStateInfo
    {
    }

    public abstract partial class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public sealed partial class Animator : Behaviour
    {
        [System.NonSerialized] private readonly Dictionary<string, float> m_oFloats = new Dictionary<string, float>();
        [System.NonSerialized] private readonly HashSet<string> m_oTriggers = new HashSet<string>();
        private float m_fSpeed = 1f;

        public float speed { get { return m_fSpeed; } set { m_fSpeed = value; } }

        /// <summary>
        /// Any name is kept here, as there is no parameter list to check; Unity warns of a
        /// parameter that does not exist and sets nothing.
        /// </summary>
        public void SetFloat(string name, float value) { m_oFloats[name] = value; }

        public float GetFloat(string name)
        {
            float fValue;
            return m_oFloats.TryGetValue(name, out fValue) ? fValue : 0f;
        }

        public void SetTrigger(string name) { m_oTriggers.Add(name); }
        public void ResetTrigger(string name) { m_oTriggers.Remove(name); }

        /// <summary>As the engine does for a trigger parameter: whether it is set.</summary>
        public bool GetBool(string name) { return m_oTriggers.Contains(name); }
    }
}
