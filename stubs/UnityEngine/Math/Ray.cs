// Stand-in for Unity's UnityEngine.Ray.
namespace UnityEngine
{
    public partial struct Ray
    {
        private Vector3 m_vOrigin;
        private Vector3 m_vDirection;

        public Ray(Vector3 origin, Vector3 direction) { m_vOrigin = origin; m_vDirection = direction.normalized; }

        public Vector3 origin { get { return m_vOrigin; } set { m_vOrigin = value; } }
        public Vector3 direction { get { return m_vDirection; } set { m_vDirection = value.normalized; } }

        public Vector3 GetPoint(float distance) { return m_vOrigin + m_vDirection * distance; }

        public override string ToString() { return string.Format("Origin: {0}, Dir: {1}", m_vOrigin, m_vDirection); }
    }
}
