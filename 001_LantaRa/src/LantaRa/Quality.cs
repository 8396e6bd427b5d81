using UnityEngine;

namespace LantaRa
{
    /// <summary>
    /// The graphics quality level and anti-aliasing as saved by the graphic settings (the keys of
    /// GUI_GraphicSettings), and the screen's size class.
    /// </summary>
    public static class Quality
    {
        #region Constants
        private const string mk_sAntialiasingKey = "Antialiasing";
        private const string mk_sQualityKey = "Quality";
        #endregion

        #region Methods
        /// <summary>
        /// Switches the engine to the level (LOW, MEDIUM, HIGH are the engine's levels 0, 1, 2).
        /// </summary>
        public static void SetQuality(QualityLevel eLevel)
        {
            QualitySettings.SetQualityLevel((int)eLevel - 1, true);
        }

        /// <summary>
        /// True on a large screen (not a phone).
        /// </summary>
        public static bool IsBigScreen()
        {
            return !Application.isMobilePlatform;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Anti-aliasing samples: 0, 2, 4 or 8 (the engine's until one is saved).
        /// </summary>
        public static int AALevel
        {
            get { return SaveLoad.GetInt(mk_sAntialiasingKey, QualitySettings.antiAliasing); }
        }

        /// <summary>
        /// The saved level; the engine's until one is saved.
        /// </summary>
        public static QualityLevel QualityLevel
        {
            get { return (QualityLevel)SaveLoad.GetInt(mk_sQualityKey, QualitySettings.GetQualityLevel() + 1); }
        }
        #endregion
    }
}
