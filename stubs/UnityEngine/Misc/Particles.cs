// Stand-in for Unity's UnityEngine.ParticleSystem and the legacy ParticleEmitter: play, pause and stop states kept, no particles.
namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace
    {
        Local = 0,
        World = 1,
        Custom = 2
    }

    public partial class ParticleEmitter : Component
    {
        [SerializeField] private bool m_bEmit = true;

        public bool emit { get { return m_bEmit; } set { m_bEmit = value; } }
    }

    /// <summary>
    /// Emits for its duration (or for ever when looping) from Play; it is alive while it emits and until its last
    /// particles' lifetime has run out after that, unless cleared.
    /// </summary>
    public sealed partial class ParticleSystem : Component
    {
        #region Fields
        [SerializeField] private float m_fDuration = 5f;
        [SerializeField] private bool m_bLoop = true;
        [SerializeField] private bool m_bPlayOnAwake = true;
        [SerializeField] private float m_fStartLifetime = 5f;
        [SerializeField] private float m_fStartSize = 1f;
        [SerializeField] private float m_fStartRotation;
        [SerializeField] private Color m_oStartColor = Color.white;
        [SerializeField] private ParticleSystemSimulationSpace m_eSimulationSpace;
        private bool m_bPlaying;
        private bool m_bPaused;
        private float m_fElapsed;
        private float m_fLastTime;
        private float m_fEmitEnd = float.NegativeInfinity;
        #endregion

        #region Properties
        public float duration { get { return m_fDuration; } }
        public bool loop { get { return m_bLoop; } set { m_bLoop = value; } }
        public bool playOnAwake { get { return m_bPlayOnAwake; } set { m_bPlayOnAwake = value; } }
        public float startLifetime { get { return m_fStartLifetime; } set { m_fStartLifetime = value; } }
        public float startSize { get { return m_fStartSize; } set { m_fStartSize = value; } }
        public float startRotation { get { return m_fStartRotation; } set { m_fStartRotation = value; } }
        public Color startColor { get { return m_oStartColor; } set { m_oStartColor = value; } }
        public ParticleSystemSimulationSpace simulationSpace { get { return m_eSimulationSpace; } set { m_eSimulationSpace = value; } }
        public bool isPaused { get { return m_bPaused; } }

        public bool isPlaying
        {
            get
            {
                Advance();
                return m_bPlaying;
            }
        }
        #endregion

        #region Control
        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem oSystem in Systems(withChildren))
            {
                oSystem.Advance();
                if (!oSystem.m_bPlaying)
                {
                    oSystem.m_fElapsed = oSystem.m_bPaused ? oSystem.m_fElapsed : 0f;
                    oSystem.m_bPlaying = true;
                }
                oSystem.m_bPaused = false;
                oSystem.m_fLastTime = Time.time;
            }
        }

        public void Pause() { Pause(true); }

        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem oSystem in Systems(withChildren))
            {
                oSystem.Advance();
                if (oSystem.m_bPlaying)
                {
                    oSystem.m_bPlaying = false;
                    oSystem.m_bPaused = true;
                }
            }
        }

        public void Stop() { Stop(true); }

        /// <summary>Stops emitting; the particles out live on for their lifetime.</summary>
        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem oSystem in Systems(withChildren))
            {
                oSystem.Advance();
                if (oSystem.m_bPlaying || oSystem.m_bPaused)
                {
                    oSystem.m_fEmitEnd = Time.time;
                }
                oSystem.m_bPlaying = false;
                oSystem.m_bPaused = false;
            }
        }

        public void Clear() { Clear(true); }

        /// <summary>
        /// Only the lingering-lifetime window is cancelled here, so a stopped system stops counting
        /// as alive at once, while a playing or paused one stays alive. Unity removes the particles
        /// themselves.
        /// </summary>
        public void Clear(bool withChildren)
        {
            foreach (ParticleSystem oSystem in Systems(withChildren))
            {
                oSystem.m_fEmitEnd = float.NegativeInfinity;
            }
        }

        public bool IsAlive() { return IsAlive(true); }

        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem oSystem in Systems(withChildren))
            {
                oSystem.Advance();
                // Unity checks for particles still alive. Since none are kept here, a stopped
                // system counts as alive while less than startLifetime has passed since its
                // emission ended. For example, stopped at time 10 with lifetime 5, it stays alive
                // until time 15. The lifetime used is the current startLifetime, not the one each
                // particle was born with.
                if (oSystem.m_bPlaying || oSystem.m_bPaused || Time.time - oSystem.m_fEmitEnd < oSystem.m_fStartLifetime)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Helpers
        /// <summary>Runs the clock of a playing system; a system that is not looping ends its emission after its duration.</summary>
        private void Advance()
        {
            if (!m_bPlaying)
            {
                return;
            }
            m_fElapsed += Time.time - m_fLastTime;
            m_fLastTime = Time.time;
            if (!m_bLoop && m_fElapsed >= m_fDuration)
            {
                m_bPlaying = false;
                m_fEmitEnd = Time.time - (m_fElapsed - m_fDuration);
            }
        }

        private ParticleSystem[] Systems(bool bWithChildren)
        {
            return bWithChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
        }

        /// <summary>Activation starts a system set to play on awake (if the host sends it).</summary>
        private void OnEnable()
        {
            if (m_bPlayOnAwake)
            {
                Play(false);
            }
        }
        #endregion
    }
}
