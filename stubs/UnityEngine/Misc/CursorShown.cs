// Stand-in for what the player sees of Unity's hardware cursor (not Unity's API): the host tells which texture Cursor.SetCursor set last.
namespace UnityEngine
{
    public partial class Cursor
    {
        internal static Texture2D CurrentTexture { get { return s_oTexture; } }
    }

    public static partial class EngineHost
    {
        /// <summary>The texture of the hardware cursor as shown now (null: the system's arrow).</summary>
        public static Texture2D CursorTexture
        {
            get { return Cursor.CurrentTexture; }
        }
    }
}
