// Stand-in for Unity's legacy UnityEngine.Animation, AnimationClip, AnimationState, Motion and TrackedReference: a played clip is playing for its length; nothing moves.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class TrackedReference
    {
    }

    public partial class Motion : Object
    {
    }

    public sealed partial class AnimationClip : Motion
    {
        [SerializeField] private float m_fLength;
        [SerializeField] private float m_fFrameRate = 60f;

        public float length { get { return m_fLength; } }
        public float frameRate { get { return m_fFrameRate; } set { m_fFrameRate = value; } }
    }

    public sealed partial class AnimationState : TrackedReference
    {
        private readonly AnimationClip m_oClip;
        private readonly string m_sName;
        internal float m_fStartTime = float.NegativeInfinity;

        internal AnimationState(AnimationClip oClip, string sName)
        {
            m_oClip = oClip;
            m_sName = sName;
        }

        public AnimationClip clip { get { return m_oClip; } }
        public string name { get { return m_sName; } }
        public float length { get { return m_oClip != null ? m_oClip.length : 0f; } }

        internal bool IsPlaying { get { return Time.time - m_fStartTime < length; } }
    }

    public sealed partial class Animation : Behaviour
    {
        #region Fields
        [SerializeField] private AnimationClip m_oClip;
        [SerializeField] private AnimationClip[] m_aoClips = new AnimationClip[0];
        [System.NonSerialized] private Dictionary<string, AnimationState> m_oStates;
        #endregion

        /// <summary>The default clip.</summary>
        public AnimationClip clip { get { return m_oClip; } set { m_oClip = value; } }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState oState;
                return States.TryGetValue(name, out oState) ? oState : null;
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState oState in States.Values)
                {
                    if (oState.IsPlaying)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            States[newName] = new AnimationState(clip, newName);
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState oState = this[name];
            return oState != null ? oState.clip : null;
        }

        public bool Play()
        {
            return m_oClip != null && Play(m_oClip.name);
        }

        /// <summary>Plays the named clip from its start (others stop); false if there is no such clip.</summary>
        public bool Play(string animation)
        {
            // Here a clip that is already playing starts again from its beginning, where Unity's
            // Play stops the others but does not rewind a clip that is already playing.
            AnimationState oState = this[animation];
            if (oState == null)
            {
                return false;
            }
            Stop();
            oState.m_fStartTime = Time.time;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState oState in States.Values)
            {
                oState.m_fStartTime = float.NegativeInfinity;
            }
        }

        /// <summary>Nothing is posed here.</summary>
        public void Sample()
        {
        }

        private Dictionary<string, AnimationState> States
        {
            get
            {
                if (m_oStates == null)
                {
                    m_oStates = new Dictionary<string, AnimationState>();
                    if (m_oClip != null)
                    {
                        m_oStates[m_oClip.name] = new AnimationState(m_oClip, m_oClip.name);
                    }
                    foreach (AnimationClip oClip in m_aoClips)
                    {
                        if (oClip != null)
                        {
                            m_oStates[oClip.name] = new AnimationState(oClip, oClip.name);
                        }
                    }
                }
                return m_oStates;
            }
        }
    }
}
