using System;
using System.Globalization;
using System.Text;
using LantaRa;
using Steamworks;
using UnityEngine;

/// <summary>
/// The game's side of the platform's cloud save (Steam Cloud): when the cloud holds a save, the
/// player is asked through the main menu's advice dialog, and on yes the cloud save is taken over
/// the local one.
/// </summary>
public static class CloudSaveLoadManager
{
    #region Constants
    /// <summary>
    /// The cloud's save: UTF-8 text, one saved value a line as type (i, f or s), key and value,
    /// tab-separated.
    /// </summary>
    private const string mk_sCloudSaveFile = "savegame";
    #endregion

    #region Variables
    private static GUI_Advice s_oAdvice;
    private static Action s_oOnTaken;
    #endregion

    #region Methods
    /// <summary>
    /// The dialog used to ask the player about a cloud save; null when the menu goes.
    /// </summary>
    public static void SetGuiAdvice(GUI_Advice oAdvice)
    {
        s_oAdvice = oAdvice;
    }

    /// <summary>
    /// Asks the platform's cloud for the save; when it holds one, asks the player whether to take
    /// it over the local one, and calls oOnTaken once it is taken. Without the dialog (outside the
    /// main menu) nothing is taken.
    /// </summary>
    public static void LoadFromCloud(Action oOnTaken)
    {
        if (!SteamRemoteStorage.FileExists(mk_sCloudSaveFile))
        {
            return;
        }
        if (s_oAdvice == null)
        {
            Debug.LogWarning("CloudSaveLoadManager - a cloud save was found, but there is no dialog to ask about it.");
            return;
        }
        s_oOnTaken = oOnTaken;
        s_oAdvice.ShowAdvice(string.Empty, LocalizationManager.GetKeyText(LocalizationKey.LOC_ADV_CLOUDSAVE), OnCloudSaveAnswer, true);
    }

    private static void OnCloudSaveAnswer(bool bYes)
    {
        if (bYes)
        {
            TakeCloudSave();
            if (s_oOnTaken != null)
            {
                s_oOnTaken();
            }
        }
        s_oOnTaken = null;
    }

    /// <summary>
    /// The local save is wiped (the settings stay) and the cloud's values written in its place.
    /// </summary>
    private static void TakeCloudSave()
    {
        byte[] abData = new byte[SteamRemoteStorage.GetFileSize(mk_sCloudSaveFile)];
        int iRead = SteamRemoteStorage.FileRead(mk_sCloudSaveFile, abData, abData.Length);
        SaveLoad.DeleteSave();
        foreach (string sLine in Encoding.UTF8.GetString(abData, 0, iRead).Split('\n'))
        {
            string[] asParts = sLine.TrimEnd('\r').Split('\t');
            if (asParts.Length != 3)
            {
                continue;
            }
            if (asParts[0] == "i")
            {
                SaveLoad.SetInt(asParts[1], int.Parse(asParts[2], CultureInfo.InvariantCulture));
            }
            else if (asParts[0] == "f")
            {
                SaveLoad.SetFloat(asParts[1], float.Parse(asParts[2], CultureInfo.InvariantCulture));
            }
            else
            {
                SaveLoad.SetString(asParts[1], asParts[2]);
            }
        }
        SaveLoad.Save(true);
    }
    #endregion
}
