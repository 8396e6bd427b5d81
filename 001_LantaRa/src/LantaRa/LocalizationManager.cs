namespace LantaRa
{
    /// <summary>
    /// The current language and the texts of the localisation keys in it.
    /// </summary>
    public static class LocalizationManager
    {
        #region Methods
        public static void SetLanguage(LanguageCode eCode)
        {
        }

        /// <summary>
        /// Sets the language that was saved last.
        /// </summary>
        public static void SetSavedLanguage()
        {
        }

        /// <summary>
        /// The key's text in the current language.
        /// </summary>
        public static string GetKeyText(LocalizationKey eKey)
        {
            return null;
        }
        #endregion

        #region Properties
        public static LanguageCode CurrentLanguage
        {
            get { return default(LanguageCode); }
        }
        #endregion
    }
}
