// Stand-in for Unity's UnityEngine.Camera and UnityEngine.Canvas: one simple projection over the whole screen, nothing drawn.
namespace UnityEngine
{
    public sealed partial class Camera : Behaviour
    {
        #region Fields
        private const string mk_sMainCameraTag = "MainCamera";

        [SerializeField] private float m_fFieldOfView = 60f;
        [SerializeField] private float m_fNearClipPlane = 0.3f;
        [SerializeField] private float m_fFarClipPlane = 1000f;
        [SerializeField] private bool m_bOrthographic;
        [SerializeField] private float m_fOrthographicSize = 5f;
        #endregion

        #region Properties
        /// <summary>The enabled camera tagged "MainCamera", else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera oFirst = null;
                foreach (Camera oCamera in FindObjectsOfType<Camera>())
                {
                    if (!oCamera.enabled)
                    {
                        continue;
                    }
                    if (oCamera.CompareTag(mk_sMainCameraTag))
                    {
                        return oCamera;
                    }
                    if (oFirst == null)
                    {
                        oFirst = oCamera;
                    }
                }
                return oFirst;
            }
        }

        /// <summary>Vertical field of view in degrees.</summary>
        public float fieldOfView { get { return m_fFieldOfView; } set { m_fFieldOfView = value; } }
        public float nearClipPlane { get { return m_fNearClipPlane; } set { m_fNearClipPlane = value; } }
        public float farClipPlane { get { return m_fFarClipPlane; } set { m_fFarClipPlane = value; } }
        public bool orthographic { get { return m_bOrthographic; } set { m_bOrthographic = value; } }
        public float orthographicSize { get { return m_fOrthographicSize; } set { m_fOrthographicSize = value; } }
        public float aspect { get { return pixelWidth / (float)pixelHeight; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        #endregion

        #region Projection
        /// <summary>Half height and half width of the view at one unit of depth (perspective) or of the box (orthographic).</summary>
        private Vector2 HalfExtents
        {
            get
            {
                float fHalfHeight = m_bOrthographic ? m_fOrthographicSize : Mathf.Tan(m_fFieldOfView * 0.5f * Mathf.Deg2Rad);
                return new Vector2(fHalfHeight * aspect, fHalfHeight);
            }
        }

        /// <summary>Screen pixels (x, y) and depth along the view (z) of a world point.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 vLocal = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 vHalf = HalfExtents;
            float fDepth = m_bOrthographic ? 1f : vLocal.z;
            if (fDepth == 0f)
            {
                fDepth = 1e-6f;
            }
            return new Vector3(0.5f + 0.5f * vLocal.x / (fDepth * vHalf.x), 0.5f + 0.5f * vLocal.y / (fDepth * vHalf.y), vLocal.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 vHalf = HalfExtents;
            float fScale = m_bOrthographic ? 1f : position.z;
            Vector3 vLocal = new Vector3((position.x * 2f - 1f) * vHalf.x * fScale, (position.y * 2f - 1f) * vHalf.y * fScale, position.z);
            return transform.position + transform.rotation * vLocal;
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        /// <summary>True when part of the box lies between the near and far planes and within the view.</summary>
        internal bool Sees(Bounds oBounds)
        {
            Vector2 vHalf = HalfExtents;
            Vector3 vMin = oBounds.min;
            Vector3 vMax = oBounds.max;
            Vector3 vLow = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            Vector3 vHigh = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            for (int i = 0; i < 8; ++i)
            {
                Vector3 vCorner = new Vector3((i & 1) != 0 ? vMax.x : vMin.x, (i & 2) != 0 ? vMax.y : vMin.y, (i & 4) != 0 ? vMax.z : vMin.z);
                Vector3 vLocal = Quaternion.Inverse(transform.rotation) * (vCorner - transform.position);
                // A corner nearer than the near plane is seen as if on it.
                float fDepth = m_bOrthographic ? 1f : Mathf.Max(vLocal.z, m_fNearClipPlane);
                Vector3 vView = new Vector3(vLocal.x / (fDepth * vHalf.x), vLocal.y / (fDepth * vHalf.y), vLocal.z);
                vLow = Vector3.Min(vLow, vView);
                vHigh = Vector3.Max(vHigh, vView);
            }
            return vHigh.z >= m_fNearClipPlane && vLow.z <= m_fFarClipPlane && vLow.x <= 1f && vHigh.x >= -1f && vLow.y <= 1f && vHigh.y >= -1f;
        }

        /// <summary>Ray from the near plane through the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 vViewport = ScreenToViewportPoint(position);
            vViewport.z = m_fNearClipPlane;
            Vector3 vOrigin = ViewportToWorldPoint(vViewport);
            Vector3 vDirection = m_bOrthographic ? transform.rotation * Vector3.forward : vOrigin - transform.position;
            return new Ray(vOrigin, vDirection);
        }
        #endregion
    }

    /// <summary>A canvas of a higher sorting order is drawn, and takes the pointer, over one of a lower.</summary>
    public sealed partial class Canvas : Behaviour
    {
        [SerializeField] private Camera m_oWorldCamera;
        [SerializeField] private int m_iSortingOrder;

        public Camera worldCamera { get { return m_oWorldCamera; } set { m_oWorldCamera = value; } }
        public int sortingOrder { get { return m_iSortingOrder; } set { m_iSortingOrder = value; } }
    }
}
