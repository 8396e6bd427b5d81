using System.Collections.Generic;
using LantaRa;
using UnityEngine;

/// <summary>
/// Counts the collectables caught, per level and in all (saved), and shows the counts on the HUD.
/// </summary>
public static class CollectableManager
{
    #region Constants
    /// <summary>
    /// The levels that hold collectables (the scene names that Statistics uses).
    /// </summary>
    private static readonly string[] mk_asLevels = { "Level_01", "Level_02a", "Level_02b", "Level_03", "Level_04", "Level_05" };

    /// <summary>
    /// Save key suffixes: level + collectable name + mk_sCollectedSave is 1 once taken; level +
    /// mk_sLevelCollectedSave counts the taken ones; level + mk_sLevelCountSave is the level's number,
    /// saved once the level was played.
    /// </summary>
    private const string mk_sCollectedSave = "_Collected";
    private const string mk_sLevelCollectedSave = "_CollectablesCollected";
    private const string mk_sLevelCountSave = "_CollectablesCount";
    #endregion

    #region Variables
    private static Dictionary<string, HashSet<string>> s_oLevelCollectables = new Dictionary<string, HashSet<string>>();
    #endregion

    #region Methods
    public static float LevelCollectableCollected(string sLevel)
    {
        return SaveLoad.GetInt(sLevel + mk_sLevelCollectedSave, 0);
    }

    public static float LevelCollectableCount(string sLevel)
    {
        return SaveLoad.GetInt(sLevel + mk_sLevelCountSave, 0);
    }

    public static bool IsCollected(string sLevel, string sCollectable)
    {
        return SaveLoad.GetInt(sLevel + sCollectable + mk_sCollectedSave, 0) == 1;
    }

    /// <summary>
    /// Each collectable of the loaded level tells its name once; the level's number is saved for
    /// the map of other levels.
    /// </summary>
    public static void RegisterCollectable(string sLevel, string sCollectable)
    {
        HashSet<string> oNames;
        if (!s_oLevelCollectables.TryGetValue(sLevel, out oNames))
        {
            oNames = new HashSet<string>();
            s_oLevelCollectables[sLevel] = oNames;
        }
        oNames.Add(sCollectable);
        SaveLoad.SetInt(sLevel + mk_sLevelCountSave, oNames.Count);
    }

    /// <summary>
    /// Saves the collectable as taken (once), tells the level's statistics, and shows the new counts.
    /// </summary>
    public static void Collect(string sLevel, string sCollectable)
    {
        if (!IsCollected(sLevel, sCollectable))
        {
            SaveLoad.SetInt(sLevel + sCollectable + mk_sCollectedSave, 1);
            SaveLoad.SetInt(sLevel + mk_sLevelCollectedSave, (int)LevelCollectableCollected(sLevel) + 1);

            Statistics oStats = Object.FindObjectOfType<Statistics>();
            if (oStats != null)
            {
                oStats.SetCollectableCatchedInLevel((int)LevelCollectableCollected(sLevel), (int)LevelCollectableCount(sLevel));
            }
        }

        ShowCollectableCount(sLevel);
    }

    /// <summary>
    /// Puts "taken/level's number" and "all taken/all" on the HUD, if there is one.
    /// </summary>
    public static void ShowCollectableCount(string sLevel)
    {
        GUI_IngameMenu oMenu = Object.FindObjectOfType<GUI_IngameMenu>();
        if (oMenu == null)
        {
            return;
        }

        int iTotalCollected = 0;
        for (int i = 0; i < mk_asLevels.Length; i++)
        {
            iTotalCollected += (int)LevelCollectableCollected(mk_asLevels[i]);
        }

        oMenu.UpdateCollectableNumber((int)LevelCollectableCollected(sLevel), (int)LevelCollectableCount(sLevel), iTotalCollected);
    }
    #endregion

    #region Properties
    /// <summary>
    /// The number of collectables of every level played so far.
    /// </summary>
    public static int TotalCollectableCount
    {
        get
        {
            int iTotal = 0;
            for (int i = 0; i < mk_asLevels.Length; i++)
            {
                iTotal += (int)LevelCollectableCount(mk_asLevels[i]);
            }
            return iTotal;
        }
    }
    #endregion
}
