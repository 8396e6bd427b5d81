// Stand-in for Unity's UnityEngine.Renderer, Material, Shader, Texture, Texture2D, Sprite, MovieTexture, LightmapData, LightmapSettings, RenderSettings, QualitySettings and ShaderVariantCollection: values kept, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Texture : Object
    {
    }

    public sealed partial class Texture2D : Texture
    {
        private readonly int m_iWidth;
        private readonly int m_iHeight;

        public Texture2D(int width, int height)
        {
            m_iWidth = width;
            m_iHeight = height;
        }

        public int width { get { return m_iWidth; } }
        public int height { get { return m_iHeight; } }
    }

    public sealed partial class Sprite : Object
    {
    }

    /// <summary>A film: playing for its duration (real time) once Play is called.</summary>
    public sealed partial class MovieTexture : Texture
    {
        [SerializeField] private AudioClip m_oAudioClip;
        [SerializeField] private float m_fDuration;
        private bool m_bPlaying;
        private float m_fStartTime;

        public AudioClip audioClip { get { return m_oAudioClip; } }
        public float duration { get { return m_fDuration; } }
        public bool isPlaying { get { return m_bPlaying && Time.unscaledTime - m_fStartTime < m_fDuration; } }

        public void Play()
        {
            m_bPlaying = true;
            m_fStartTime = Time.unscaledTime;
        }

        public void Stop() { m_bPlaying = false; }
    }

    public sealed partial class Shader : Object
    {
        public static Shader Find(string name)
        {
            // Every name gives a new shader, never null; Unity's Shader.Find returns null for a
            // shader it cannot find.
            Shader oShader = new Shader();
            oShader.name = name;
            return oShader;
        }
    }

    /// <summary>Keeps the properties set on it; HasProperty answers for those (the colour and main texture are always there).</summary>
    public partial class Material : Object
    {
        #region Fields
        private const string mk_sColor = "_Color";
        private const string mk_sMainTex = "_MainTex";

        private Shader m_oShader;
        private Dictionary<string, object> m_oProperties = new Dictionary<string, object>();
        private Vector2 m_vMainTextureOffset = Vector2.zero;
        private Vector2 m_vMainTextureScale = Vector2.one;
        #endregion

        public Material(Shader shader)
        {
            m_oShader = shader;
            // Whatever the shader, a new material starts with just these two properties, so
            // HasProperty answers by what was set, not by the shader's properties as in Unity.
            m_oProperties[mk_sColor] = Color.white;
            m_oProperties[mk_sMainTex] = null;
        }

        public Material(Material source)
        {
            m_oShader = source.m_oShader;
            m_oProperties = new Dictionary<string, object>(source.m_oProperties);
            m_vMainTextureOffset = source.m_vMainTextureOffset;
            m_vMainTextureScale = source.m_vMainTextureScale;
            name = source.name;
        }

        public Shader shader { get { return m_oShader; } set { m_oShader = value; } }
        public Color color { get { return GetColor(mk_sColor); } set { SetColor(mk_sColor, value); } }
        public Texture mainTexture { get { return GetTexture(mk_sMainTex); } set { SetTexture(mk_sMainTex, value); } }
        public Vector2 mainTextureOffset { get { return m_vMainTextureOffset; } set { m_vMainTextureOffset = value; } }
        public Vector2 mainTextureScale { get { return m_vMainTextureScale; } set { m_vMainTextureScale = value; } }

        public bool HasProperty(string propertyName) { return m_oProperties.ContainsKey(propertyName); }

        public void SetFloat(string propertyName, float value) { m_oProperties[propertyName] = value; }
        public float GetFloat(string propertyName) { return Get<float>(propertyName); }
        public void SetColor(string propertyName, Color value) { m_oProperties[propertyName] = value; }
        public Color GetColor(string propertyName) { return Get<Color>(propertyName); }
        public void SetTexture(string propertyName, Texture value) { m_oProperties[propertyName] = value; }
        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName); }

        private T Get<T>(string sName)
        {
            object oValue;
            return m_oProperties.TryGetValue(sName, out oValue) && oValue is T ? (T)oValue : default(T);
        }
    }

    /// <summary>
    /// Holds its materials; <see cref="material"/> gives this renderer its own copy of the first, as the engine does. Its
    /// bounds are a unit mesh through the transform (blank art); its object gets OnBecameVisible/OnBecameInvisible as
    /// they come into and leave the main camera's view.
    /// </summary>
    public partial class Renderer : Component
    {
        [SerializeField] private bool m_bEnabled = true;
        [SerializeField] private Material[] m_aoMaterials = new Material[0];
        [System.NonSerialized] private Material m_oOwnMaterial;
        [System.NonSerialized] private bool m_bVisible;

        public bool enabled { get { return m_bEnabled; } set { m_bEnabled = value; } }

        /// <summary>World box around the unit cube centred on the object, through its transform.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds oBounds = new Bounds(transform.TransformPoint(new Vector3(-0.5f, -0.5f, -0.5f)), Vector3.zero);
                for (int i = 1; i < 8; ++i)
                {
                    oBounds.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? 0.5f : -0.5f, (i & 2) != 0 ? 0.5f : -0.5f, (i & 4) != 0 ? 0.5f : -0.5f)));
                }
                return oBounds;
            }
        }

        /// <summary>
        /// Called by the host after LateUpdate, as the engine culls before drawing: a renderer that is enabled on an
        /// active object and whose bounds the main camera sees is visible; its object gets OnBecameVisible or
        /// OnBecameInvisible when that changes.
        /// </summary>
        internal static void UpdateVisibility()
        {
            Camera oCamera = Camera.main;
            foreach (GameObject oObject in EngineHost.s_aoObjects.ToArray())
            {
                Renderer oRenderer = oObject.m_bDestroyed ? null : oObject.GetComponent<Renderer>();
                if (oRenderer == null)
                {
                    continue;
                }
                // Only the main camera counts here; in Unity a renderer is visible when any camera
                // sees it, the editor's scene view included.
                bool bVisible = oCamera != null && oRenderer.m_bEnabled && oObject.activeInHierarchy && oCamera.Sees(oRenderer.bounds);
                if (bVisible != oRenderer.m_bVisible)
                {
                    oRenderer.m_bVisible = bVisible;
                    oObject.SendMessage(bVisible ? "OnBecameVisible" : "OnBecameInvisible");
                }
            }
        }

        public Material sharedMaterial
        {
            get { return m_aoMaterials.Length > 0 ? m_aoMaterials[0] : null; }
            set { SetFirst(value); }
        }

        public Material material
        {
            get
            {
                Material oShared = sharedMaterial;
                if (oShared != null && !ReferenceEquals(oShared, m_oOwnMaterial))
                {
                    m_oOwnMaterial = new Material(oShared);
                    m_aoMaterials[0] = m_oOwnMaterial;
                }
                return sharedMaterial;
            }
            set
            {
                SetFirst(value);
                m_oOwnMaterial = value;
            }
        }

        public Material[] materials
        {
            // This returns the stored materials themselves in a new array; Unity's materials
            // getter hands out per-renderer copies, as material does for the first slot.
            get { return (Material[])m_aoMaterials.Clone(); }
            set { m_aoMaterials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        private void SetFirst(Material oMaterial)
        {
            if (m_aoMaterials.Length == 0)
            {
                m_aoMaterials = new Material[1];
            }
            m_aoMaterials[0] = oMaterial;
        }
    }

    public sealed partial class LightmapData
    {
        public Texture2D lightmapFar { get; set; }
    }

    public sealed partial class LightmapSettings : Object
    {
        private static LightmapData[] s_aoLightmaps = new LightmapData[0];

        public static LightmapData[] lightmaps { get { return s_aoLightmaps; } set { s_aoLightmaps = value ?? new LightmapData[0]; } }

        internal static void Reset() { s_aoLightmaps = new LightmapData[0]; }
    }

    public sealed partial class RenderSettings : Object
    {
        static RenderSettings()
        {
            Reset();
        }

        public static Color ambientLight { get; set; }
        public static float ambientIntensity { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }

        internal static void Reset()
        {
            ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
            ambientIntensity = 1f;
            fogStartDistance = 0f;
            fogEndDistance = 300f;
        }
    }

    public sealed partial class QualitySettings : Object
    {
        public static int antiAliasing { get; set; }
    }

    public sealed partial class ShaderVariantCollection : Object
    {
        private bool m_bWarmedUp;

        public bool isWarmedUp { get { return m_bWarmedUp; } }

        /// <summary>
        /// Only the flag is set; no shader variants are compiled, unlike Unity.
        /// </summary>
        public void WarmUp() { m_bWarmedUp = true; }
    }
}
