// Stand-in for Unity's UnityEngine.AnimationCurve and UnityEngine.Keyframe (Hermite curve evaluated for real).
using System;

namespace UnityEngine
{
    public partial struct Keyframe
    {
        private float m_fTime;
        private float m_fValue;
        private float m_fInTangent;
        private float m_fOutTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_fTime = time;
            m_fValue = value;
            m_fInTangent = inTangent;
            m_fOutTangent = outTangent;
        }

        public float time { get { return m_fTime; } set { m_fTime = value; } }
        public float value { get { return m_fValue; } set { m_fValue = value; } }
        public float inTangent { get { return m_fInTangent; } set { m_fInTangent = value; } }
        public float outTangent { get { return m_fOutTangent; } set { m_fOutTangent = value; } }
    }

    [Serializable]
    public partial class AnimationCurve
    {
        [SerializeField] private Keyframe[] m_aoKeys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public AnimationCurve() : this(new Keyframe[0]) { }

        /// <summary>Keys sorted by time.</summary>
        public Keyframe[] keys
        {
            get { return (Keyframe[])m_aoKeys.Clone(); }
            set
            {
                m_aoKeys = value != null ? (Keyframe[])value.Clone() : new Keyframe[0];
                Array.Sort(m_aoKeys, (a, b) => a.time.CompareTo(b.time));
            }
        }

        public Keyframe this[int index] { get { return m_aoKeys[index]; } }
        public int length { get { return m_aoKeys.Length; } }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            // When the two times are equal, this stub still makes two keys with zero slopes; Unity
            // makes a single key at the start time and value.
            float fSlope = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, fSlope), new Keyframe(timeEnd, valueEnd, fSlope, 0f));
        }

        /// <summary>Value at the time; before the first key and after the last the end values hold.</summary>
        public float Evaluate(float time)
        {
            int iCount = m_aoKeys.Length;
            if (iCount == 0)
            {
                return 0f;
            }
            if (time <= m_aoKeys[0].time)
            {
                return m_aoKeys[0].value;
            }
            if (time >= m_aoKeys[iCount - 1].time)
            {
                return m_aoKeys[iCount - 1].value;
            }
            int i = 1;
            while (m_aoKeys[i].time < time)
            {
                ++i;
            }
            Keyframe oFrom = m_aoKeys[i - 1];
            Keyframe oTo = m_aoKeys[i];
            float fDt = oTo.time - oFrom.time;
            if (fDt <= 0f || float.IsInfinity(oFrom.outTangent) || float.IsInfinity(oTo.inTangent))
            {
                return oFrom.value;
            }
            float fS = (time - oFrom.time) / fDt;
            float fS2 = fS * fS;
            float fS3 = fS2 * fS;
            return (2f * fS3 - 3f * fS2 + 1f) * oFrom.value
                + (fS3 - 2f * fS2 + fS) * fDt * oFrom.outTangent
                + (-2f * fS3 + 3f * fS2) * oTo.value
                + (fS3 - fS2) * fDt * oTo.inTangent;
        }
    }
}
