// Host side of the MISC stand-ins (not Unity's API): puts their static state back to a fresh start.
namespace UnityEngine
{
    internal static class MiscHost
    {
        /// <summary>For EngineHost.Reset: screen, cursor, physics overlaps, render, lightmap and quality settings, GUI labels.</summary>
        internal static void Reset()
        {
            Screen.Reset();
            Cursor.Reset();
            Physics.Reset();
            RenderSettings.Reset();
            LightmapSettings.Reset();
            QualitySettings.antiAliasing = 0;
            GUI.s_asLabels.Clear();
        }
    }
}
