// Stand-in for Unity's UnityEngine.Plane.
namespace UnityEngine
{
    public partial struct Plane
    {
        private Vector3 m_vNormal;
        private float m_fDistance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            m_vNormal = inNormal.normalized;
            m_fDistance = -Vector3.Dot(m_vNormal, inPoint);
        }

        public Plane(Vector3 inNormal, float d)
        {
            m_vNormal = inNormal.normalized;
            m_fDistance = d;
        }

        public Vector3 normal { get { return m_vNormal; } set { m_vNormal = value; } }
        public float distance { get { return m_fDistance; } set { m_fDistance = value; } }

        public float GetDistanceToPoint(Vector3 point) { return Vector3.Dot(m_vNormal, point) + m_fDistance; }
        public bool GetSide(Vector3 point) { return GetDistanceToPoint(point) > 0f; }

        /// <summary>Distance along the ray to the plane; false if parallel or behind (enter is then 0, or negative when behind).</summary>
        public bool Raycast(Ray ray, out float enter)
        {
            float fDen = Vector3.Dot(ray.direction, m_vNormal);
            float fNum = -Vector3.Dot(ray.origin, m_vNormal) - m_fDistance;
            if (Mathf.Approximately(fDen, 0f))
            {
                enter = 0f;
                return false;
            }
            enter = fNum / fDen;
            return enter > 0f;
        }
    }
}
