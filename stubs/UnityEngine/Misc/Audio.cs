// Stand-in for Unity's UnityEngine.AudioClip, AudioBehaviour and AudioSource: nothing is heard; a played clip is playing for its length.
namespace UnityEngine
{
    public sealed partial class AudioClip : Object
    {
        [SerializeField] private float m_fLength;

        public float length { get { return m_fLength; } }
    }

    public partial class AudioBehaviour : Behaviour
    {
    }

    public sealed partial class AudioSource : AudioBehaviour
    {
        #region Fields
        [SerializeField] private AudioClip m_oClip;
        [SerializeField] private float m_fVolume = 1f;
        [SerializeField] private float m_fPitch = 1f;
        [SerializeField] private bool m_bLoop;
        private bool m_bPlaying;
        private bool m_bPaused;
        private float m_fStartTime;
        private float m_fPausedAt;
        #endregion

        public AudioClip clip { get { return m_oClip; } set { m_oClip = value; } }
        public float volume { get { return m_fVolume; } set { m_fVolume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_fPitch; } set { m_fPitch = value; } }
        public bool loop { get { return m_bLoop; } set { m_bLoop = value; } }

        /// <summary>Seconds played of the clip (real time, by the pitch).</summary>
        public float time
        {
            // This property is read-only in this stub; Unity's AudioSource.time also has a setter
            // that moves the play position within the clip.
            get
            {
                float fElapsed = ((m_bPaused ? m_fPausedAt : Time.unscaledTime) - m_fStartTime) * Mathf.Abs(m_fPitch);
                float fLength = m_oClip != null ? m_oClip.length : 0f;
                return m_bLoop && fLength > 0f ? Mathf.Repeat(fElapsed, fLength) : Mathf.Min(fElapsed, fLength);
            }
        }

        public bool isPlaying
        {
            get
            {
                if (!m_bPlaying || m_bPaused || m_oClip == null)
                {
                    return false;
                }
                return m_bLoop || (Time.unscaledTime - m_fStartTime) * Mathf.Abs(m_fPitch) < m_oClip.length;
            }
        }

        public void Play()
        {
            m_bPlaying = true;
            m_bPaused = false;
            m_fStartTime = Time.unscaledTime;
        }

        public void Stop()
        {
            m_bPlaying = false;
            m_bPaused = false;
        }

        public void Pause()
        {
            if (m_bPlaying && !m_bPaused)
            {
                m_bPaused = true;
                m_fPausedAt = Time.unscaledTime;
            }
        }

        public void UnPause()
        {
            if (m_bPaused)
            {
                m_bPaused = false;
                m_fStartTime += Time.unscaledTime - m_fPausedAt;
            }
        }
    }
}
