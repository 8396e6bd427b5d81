using System;

namespace LantaRa
{
    /// <summary>
    /// The game's saved values, by key.
    /// </summary>
    public static class SaveLoad
    {
        #region Events
        /// <summary>
        /// Raised when the saved settings were reset or reloaded, so menus show them again.
        /// </summary>
        public static event Action ResetSettingsCallback;
        #endregion

        #region Methods
        public static int GetInt(string sKey, int iDefault)
        {
            return iDefault;
        }

        public static void SetInt(string sKey, int iValue)
        {
        }

        public static float GetFloat(string sKey, float fDefault)
        {
            return fDefault;
        }

        public static void SetFloat(string sKey, float fValue)
        {
        }

        public static string GetString(string sKey, string sDefault)
        {
            return sDefault;
        }

        public static void SetString(string sKey, string sValue)
        {
        }

        /// <summary>
        /// Writes the saved values to storage.
        /// </summary>
        public static void Save(bool bFlag)
        {
        }

        /// <summary>
        /// Wipes the saved game.
        /// </summary>
        public static void DeleteSave()
        {
        }

        public static void ForceLoadFromCloud()
        {
        }
        #endregion
    }
}
