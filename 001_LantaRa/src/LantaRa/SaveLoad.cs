using System;
using System.Collections.Generic;
using UnityEngine;

namespace LantaRa
{
    /// <summary>
    /// The game's saved values, by key, kept in the engine's PlayerPrefs.
    /// </summary>
    public static class SaveLoad
    {
        #region Constants
        /// <summary>
        /// Settings rather than progress: a wiped save keeps them (sound and music switches, input
        /// type, the pad's invert Y, graphic settings of GUI_GraphicSettings).
        /// </summary>
        private static readonly string[] mk_asSettingIntKeys = { Options.SoundOnKey, Options.MusicOnKey, TBR.TrampPlayerInput.TouchInputTypeKey, InControl.UnityInputDevice.InvertYKey, "Resolution", "Fullscreen", "Antialiasing", "Quality" };
        private static readonly string[] mk_asSettingStringKeys = { LocalizationManager.LanguageKey };
        #endregion

        #region Events
        /// <summary>
        /// Raised when the saved settings were reset or reloaded, so menus show them again.
        /// </summary>
        public static event Action ResetSettingsCallback;
        #endregion

        #region Methods
        public static int GetInt(string sKey, int iDefault)
        {
            return PlayerPrefs.GetInt(sKey, iDefault);
        }

        public static void SetInt(string sKey, int iValue)
        {
            PlayerPrefs.SetInt(sKey, iValue);
        }

        public static float GetFloat(string sKey, float fDefault)
        {
            return PlayerPrefs.GetFloat(sKey, fDefault);
        }

        public static void SetFloat(string sKey, float fValue)
        {
            PlayerPrefs.SetFloat(sKey, fValue);
        }

        public static string GetString(string sKey, string sDefault)
        {
            return PlayerPrefs.GetString(sKey, sDefault);
        }

        public static void SetString(string sKey, string sValue)
        {
            PlayerPrefs.SetString(sKey, sValue);
        }

        /// <summary>
        /// Writes the saved values to storage. Every caller passes true; the values are written
        /// either way.
        /// </summary>
        public static void Save(bool bFlag)
        {
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Wipes the saved game: every value goes except the settings and the achievements' records.
        /// </summary>
        public static void DeleteSave()
        {
            Dictionary<string, int> dicInts = new Dictionary<string, int>();
            Dictionary<string, float> dicFloats = new Dictionary<string, float>();
            Dictionary<string, string> dicStrings = new Dictionary<string, string>();
            List<string> asIntKeys = new List<string>(mk_asSettingIntKeys);
            List<string> asFloatKeys = new List<string>();
            UnityAchievementManager.AddRecordKeys(asFloatKeys, asIntKeys);
            foreach (string sKey in asIntKeys)
            {
                if (PlayerPrefs.HasKey(sKey))
                {
                    dicInts[sKey] = PlayerPrefs.GetInt(sKey);
                }
            }
            foreach (string sKey in asFloatKeys)
            {
                if (PlayerPrefs.HasKey(sKey))
                {
                    dicFloats[sKey] = PlayerPrefs.GetFloat(sKey);
                }
            }
            foreach (string sKey in mk_asSettingStringKeys)
            {
                if (PlayerPrefs.HasKey(sKey))
                {
                    dicStrings[sKey] = PlayerPrefs.GetString(sKey);
                }
            }

            PlayerPrefs.DeleteAll();

            foreach (KeyValuePair<string, int> oPair in dicInts)
            {
                PlayerPrefs.SetInt(oPair.Key, oPair.Value);
            }
            foreach (KeyValuePair<string, float> oPair in dicFloats)
            {
                PlayerPrefs.SetFloat(oPair.Key, oPair.Value);
            }
            foreach (KeyValuePair<string, string> oPair in dicStrings)
            {
                PlayerPrefs.SetString(oPair.Key, oPair.Value);
            }
        }

        /// <summary>
        /// Offers the cloud copy of the save if the platform's cloud holds one (CloudSaveLoadManager);
        /// once the player took it, tells the menus to show the saved settings again.
        /// </summary>
        public static void ForceLoadFromCloud()
        {
            CloudSaveLoadManager.LoadFromCloud(CloudSaveTaken);
        }

        private static void CloudSaveTaken()
        {
            if (ResetSettingsCallback != null)
            {
                ResetSettingsCallback();
            }
        }
        #endregion
    }
}
