using LantaRa;
using UnityEngine;

/// <summary>
/// The level's keys: which are owned (saved) and how many, shown on the HUD.
/// </summary>
public static class KeyManager
{
    #region Constants
    /// <summary>
    /// Suffix of the save key of an owned key: level name + key name + this.
    /// </summary>
    public const string KeyOwnedSave = "_Owned";

    /// <summary>
    /// Suffix of the save key of the number of keys owned on a level: level name + this.
    /// </summary>
    private const string mk_sKeyCountSave = "_KeyCount";
    #endregion

    #region Methods
    public static bool IsKeyOwned(string sLevel, string sKey)
    {
        return SaveLoad.GetInt(sLevel + sKey + KeyOwnedSave, 0) == 1;
    }

    public static int KeyCount(string sLevel)
    {
        return SaveLoad.GetInt(sLevel + mk_sKeyCountSave, 0);
    }

    /// <summary>
    /// Saves the key as owned (a key owned already counts once) and shows the new count.
    /// </summary>
    public static void AddKey(string sLevel, string sKey)
    {
        if (!IsKeyOwned(sLevel, sKey))
        {
            SaveLoad.SetInt(sLevel + sKey + KeyOwnedSave, 1);
            SaveLoad.SetInt(sLevel + mk_sKeyCountSave, KeyCount(sLevel) + 1);
        }

        ShowKeyCount(sLevel);
    }

    /// <summary>
    /// Puts the level's key count on the HUD, if there is one.
    /// </summary>
    public static void ShowKeyCount(string sLevel)
    {
        GUI_IngameMenu oMenu = Object.FindObjectOfType<GUI_IngameMenu>();
        if (oMenu != null)
        {
            oMenu.UpdateKeyNumber(KeyCount(sLevel));
        }
    }
    #endregion
}
