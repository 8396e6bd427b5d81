// Stand-in for Unity's UnityEngine.Screen, Resolution, Cursor, CursorMode and GUI: values kept, nothing shown (the labels
// drawn in the last OnGUI pass are kept for the host).
using System.Collections.Generic;

namespace UnityEngine
{
    public partial struct Resolution
    {
        private int m_iWidth;
        private int m_iHeight;
        private int m_iRefreshRate;

        public int width { get { return m_iWidth; } set { m_iWidth = value; } }
        public int height { get { return m_iHeight; } set { m_iHeight = value; } }
        public int refreshRate { get { return m_iRefreshRate; } set { m_iRefreshRate = value; } }

        internal static Resolution Make(int iWidth, int iHeight, int iRefreshRate)
        {
            Resolution oResolution = new Resolution();
            oResolution.m_iWidth = iWidth;
            oResolution.m_iHeight = iHeight;
            oResolution.m_iRefreshRate = iRefreshRate;
            return oResolution;
        }

        public override string ToString() { return string.Format("{0} x {1} @ {2}Hz", m_iWidth, m_iHeight, m_iRefreshRate); }
    }

    public sealed partial class Screen
    {
        #region Fields
        private const int mk_iDefaultWidth = 1920;
        private const int mk_iDefaultHeight = 1080;
        private const int mk_iRefreshRate = 60;

        /// <summary>
        /// A fixed list of modes here; Unity asks the monitor for its modes.
        /// </summary>
        private static readonly int[,] s_aiModes = { { 1024, 768 }, { 1280, 720 }, { 1366, 768 }, { 1600, 900 }, { 1920, 1080 } };
        private static int s_iWidth = mk_iDefaultWidth;
        private static int s_iHeight = mk_iDefaultHeight;
        private static bool s_bFullScreen = true;
        #endregion

        public static int width { get { return s_iWidth; } }
        public static int height { get { return s_iHeight; } }
        public static bool fullScreen { get { return s_bFullScreen; } set { s_bFullScreen = value; } }
        /// <summary>
        /// Window size at a fixed 60 Hz here; Unity gives the monitor's current mode.
        /// </summary>
        public static Resolution currentResolution { get { return Resolution.Make(s_iWidth, s_iHeight, mk_iRefreshRate); } }

        /// <summary>The monitor's modes, smallest first (a fixed list here).</summary>
        public static Resolution[] resolutions
        {
            get
            {
                Resolution[] aoModes = new Resolution[s_aiModes.GetLength(0)];
                for (int i = 0; i < aoModes.Length; ++i)
                {
                    aoModes[i] = Resolution.Make(s_aiModes[i, 0], s_aiModes[i, 1], mk_iRefreshRate);
                }
                return aoModes;
            }
        }

        /// <summary>
        /// The size takes effect at once and the refresh rate is ignored; Unity applies the change
        /// as the frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            s_iWidth = width;
            s_iHeight = height;
            s_bFullScreen = fullscreen;
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            SetResolution(width, height, fullscreen, 0);
        }

        internal static void Reset()
        {
            s_iWidth = mk_iDefaultWidth;
            s_iHeight = mk_iDefaultHeight;
            s_bFullScreen = true;
        }
    }

    public enum CursorMode
    {
        Auto = 0,
        ForceSoftware = 1
    }

    public partial class Cursor
    {
        private static bool s_bVisible = true;
        private static Texture2D s_oTexture;
        private static Vector2 s_vHotspot;

        public static bool visible { get { return s_bVisible; } set { s_bVisible = value; } }

        /// <summary>
        /// Keeps the texture and hotspot only and ignores cursorMode; nothing is shown, unlike
        /// Unity.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            s_oTexture = texture;
            s_vHotspot = hotspot;
        }

        internal static void Reset()
        {
            s_bVisible = true;
            s_oTexture = null;
            s_vHotspot = Vector2.zero;
        }
    }

    public partial class GUI
    {
        /// <summary>The texts of the labels drawn in the last OnGUI pass.</summary>
        internal static readonly List<string> s_asLabels = new List<string>();

        /// <summary>
        /// Only records the text for the host; Unity draws the label.
        /// </summary>
        public static void Label(Rect position, string text)
        {
            s_asLabels.Add(text);
        }
    }
}
