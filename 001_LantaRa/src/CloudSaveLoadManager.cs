using Steamworks;
using UnityEngine;

/// <summary>
/// The game's side of the platform's cloud save (Steam Cloud). The cloud service is not rebuilt: its
/// stand-in (stubs/Steamworks, SteamRemoteStorage) holds no cloud file, so there is never a cloud
/// save to take or to ask the player about.
/// </summary>
public static class CloudSaveLoadManager
{
    #region Constants
    private const string mk_sCloudSaveFile = "savegame";
    #endregion

    #region Methods
    /// <summary>
    /// The dialog used to ask the player about a cloud save; null when the menu goes. With no cloud
    /// save to ask about, it is not kept.
    /// </summary>
    public static void SetGuiAdvice(GUI_Advice oAdvice)
    {
    }

    /// <summary>
    /// Asks the platform's cloud for the save. Taking a cloud save over the local one is not rebuilt:
    /// one found is only reported.
    /// </summary>
    public static void LoadFromCloud()
    {
        if (SteamRemoteStorage.FileExists(mk_sCloudSaveFile))
        {
            Debug.LogWarning("CloudSaveLoadManager - a cloud save was found; taking it is not rebuilt.");
        }
    }
    #endregion
}
