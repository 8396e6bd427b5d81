using System;

namespace LantaRa
{
    /// <summary>
    /// The current language (kept in the save) and the texts of the localisation keys in it.
    /// </summary>
    public static class LocalizationManager
    {
        #region Constants
        /// <summary>
        /// Save key of the language, kept as its LanguageCode name.
        /// </summary>
        public const string LanguageKey = "Language";

        private const LanguageCode mk_eDefaultLanguage = LanguageCode.English;

        /// <summary>
        /// The texts: one row per LanguageCode, one column per LocalizationKey, in their orders.
        /// </summary>
        private static readonly string[,] mk_asTexts =
        {
            {
                "",
                "Start a new game? The saved game will be lost.",
                "Quit the game?",
                "Go back to the main menu?",
                "Travel to this place?",
                "The game will close to use the new resolution. Go on?",
                "Pause",
                "Map",
                "Reset the puzzle",
                "Drag the sun",
                "The moon and its phase",
                "Drag the rock slab",
                "Put the mask on or take it off",
                "Play in full screen",
                "Play in a window",
                "A saved game is in the cloud. Load it over this one?"
            },
            {
                "",
                "¿Empezar una partida nueva? Se perderá la partida guardada.",
                "¿Salir del juego?",
                "¿Volver al menú principal?",
                "¿Viajar a este lugar?",
                "El juego se cerrará para usar la nueva resolución. ¿Seguir?",
                "Pausa",
                "Mapa",
                "Reiniciar el puzle",
                "Arrastra el sol",
                "La luna y su fase",
                "Arrastra la losa de roca",
                "Ponerse o quitarse la máscara",
                "Jugar a pantalla completa",
                "Jugar en una ventana",
                "Hay una partida guardada en la nube. ¿Cargarla en lugar de esta?"
            }
        };
        #endregion

        #region Methods
        public static void SetLanguage(LanguageCode eCode)
        {
            SaveLoad.SetString(LanguageKey, eCode.ToString());
        }

        /// <summary>
        /// Sets the language that was saved last; a saved name that is no LanguageCode gives way to
        /// the default language.
        /// </summary>
        public static void SetSavedLanguage()
        {
            SetLanguage(CurrentLanguage);
        }

        /// <summary>
        /// The key's text in the current language.
        /// </summary>
        public static string GetKeyText(LocalizationKey eKey)
        {
            return mk_asTexts[(int)CurrentLanguage, (int)eKey];
        }
        #endregion

        #region Properties
        public static LanguageCode CurrentLanguage
        {
            get
            {
                string sSaved = SaveLoad.GetString(LanguageKey, mk_eDefaultLanguage.ToString());
                return Enum.IsDefined(typeof(LanguageCode), sSaved) ? (LanguageCode)Enum.Parse(typeof(LanguageCode), sSaved) : mk_eDefaultLanguage;
            }
        }
        #endregion
    }
}
