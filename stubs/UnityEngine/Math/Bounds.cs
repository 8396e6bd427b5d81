// Stand-in for Unity's UnityEngine.Bounds (axis-aligned box).
namespace UnityEngine
{
    public partial struct Bounds
    {
        private Vector3 m_vCenter;
        private Vector3 m_vExtents;

        public Bounds(Vector3 center, Vector3 size) { m_vCenter = center; m_vExtents = size * 0.5f; }

        public Vector3 center { get { return m_vCenter; } set { m_vCenter = value; } }
        public Vector3 extents { get { return m_vExtents; } set { m_vExtents = value; } }
        public Vector3 size { get { return m_vExtents * 2f; } set { m_vExtents = value * 0.5f; } }
        public Vector3 min { get { return m_vCenter - m_vExtents; } set { SetMinMax(value, max); } }
        public Vector3 max { get { return m_vCenter + m_vExtents; } set { SetMinMax(min, value); } }

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            m_vExtents = (max - min) * 0.5f;
            m_vCenter = min + m_vExtents;
        }

        public void Encapsulate(Vector3 point) { SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point)); }
        public void Encapsulate(Bounds bounds) { Encapsulate(bounds.min); Encapsulate(bounds.max); }

        public bool Contains(Vector3 point)
        {
            Vector3 vMin = min;
            Vector3 vMax = max;
            return point.x >= vMin.x && point.x <= vMax.x && point.y >= vMin.y && point.y <= vMax.y && point.z >= vMin.z && point.z <= vMax.z;
        }

        public bool Intersects(Bounds bounds)
        {
            Vector3 vMin = min;
            Vector3 vMax = max;
            Vector3 vOMin = bounds.min;
            Vector3 vOMax = bounds.max;
            return vMin.x <= vOMax.x && vMax.x >= vOMin.x && vMin.y <= vOMax.y && vMax.y >= vOMin.y && vMin.z <= vOMax.z && vMax.z >= vOMin.z;
        }

        public bool IntersectRay(Ray ray)
        {
            float fDistance;
            return IntersectRay(ray, out fDistance);
        }

        /// <summary>Slab test; distance is 0 when the ray starts inside.</summary>
        public bool IntersectRay(Ray ray, out float distance)
        {
            float fNear = float.NegativeInfinity;
            float fFar = float.PositiveInfinity;
            Vector3 vMin = min;
            Vector3 vMax = max;
            for (int i = 0; i < 3; ++i)
            {
                float fO = ray.origin[i];
                float fD = ray.direction[i];
                if (Mathf.Abs(fD) < 1e-12f)
                {
                    if (fO < vMin[i] || fO > vMax[i])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float fT1 = (vMin[i] - fO) / fD;
                float fT2 = (vMax[i] - fO) / fD;
                if (fT1 > fT2)
                {
                    float fTmp = fT1;
                    fT1 = fT2;
                    fT2 = fTmp;
                }
                fNear = Mathf.Max(fNear, fT1);
                fFar = Mathf.Min(fFar, fT2);
            }
            if (fNear > fFar || fFar < 0f)
            {
                distance = 0f;
                return false;
            }
            distance = Mathf.Max(fNear, 0f);
            return true;
        }

        public override string ToString() { return string.Format("Center: {0}, Extents: {1}", m_vCenter, m_vExtents); }
    }
}
