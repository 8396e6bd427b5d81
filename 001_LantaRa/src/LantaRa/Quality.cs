namespace LantaRa
{
    /// <summary>
    /// The graphics quality level and anti-aliasing in use, and the screen's size class.
    /// </summary>
    public static class Quality
    {
        #region Methods
        public static void SetQuality(QualityLevel eLevel)
        {
        }

        /// <summary>
        /// True on a large screen (not a phone).
        /// </summary>
        public static bool IsBigScreen()
        {
            return false;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Anti-aliasing samples: 0, 2, 4 or 8.
        /// </summary>
        public static int AALevel
        {
            get { return 0; }
        }

        public static QualityLevel QualityLevel
        {
            get { return default(QualityLevel); }
        }
        #endregion
    }
}
