// Stand-in for Unity's UnityEngine.Rect.
namespace UnityEngine
{
    public partial struct Rect
    {
        private float m_fX;
        private float m_fY;
        private float m_fWidth;
        private float m_fHeight;

        public Rect(float x, float y, float width, float height) { m_fX = x; m_fY = y; m_fWidth = width; m_fHeight = height; }
        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }

        public static Rect zero { get { return new Rect(0f, 0f, 0f, 0f); } }

        public float x { get { return m_fX; } set { m_fX = value; } }
        public float y { get { return m_fY; } set { m_fY = value; } }
        public float width { get { return m_fWidth; } set { m_fWidth = value; } }
        public float height { get { return m_fHeight; } set { m_fHeight = value; } }
        /// <summary>
        /// xMin, yMin, xMax and yMax are read-only in this stub; Unity's can also be set, which
        /// moves that edge and changes the width or height.
        /// </summary>
        public float xMin { get { return m_fX; } }
        public float yMin { get { return m_fY; } }
        public float xMax { get { return m_fX + m_fWidth; } }
        public float yMax { get { return m_fY + m_fHeight; } }
        public Vector2 position { get { return new Vector2(m_fX, m_fY); } set { m_fX = value.x; m_fY = value.y; } }
        public Vector2 size { get { return new Vector2(m_fWidth, m_fHeight); } set { m_fWidth = value.x; m_fHeight = value.y; } }
        public Vector2 center { get { return new Vector2(m_fX + m_fWidth * 0.5f, m_fY + m_fHeight * 0.5f); } }
        public Vector2 min { get { return new Vector2(xMin, yMin); } }
        public Vector2 max { get { return new Vector2(xMax, yMax); } }

        public bool Contains(Vector2 point) { return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax; }
        public bool Contains(Vector3 point) { return Contains((Vector2)point); }

        public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
    }
}
