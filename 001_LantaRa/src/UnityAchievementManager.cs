using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The game's side of the platform's achievements: done flags and progress of each achievement,
/// kept through SaveLoad under "Achievement_" plus the AchievementType name. The platform's own
/// achievement service is not part of this build, so every record is taken here and the game's
/// record is what ShowAchievement shows.
/// </summary>
public static class UnityAchievementManager
{
    #region Variables
    private const string mk_sKeyPrefix = "Achievement_";
    private const string mk_sProgressSuffix = "_Progress";
    private const string mk_sDoneSuffix = "_Done";
    private const string mk_sTitle = "Achievements";
    /// <summary>
    /// DIE_MANY_TIMES is the last AchievementType.
    /// </summary>
    private const int mk_iCount = (int)AchievementType.DIE_MANY_TIMES + 1;

    private static GUI_Advice s_oAdvice = null;
    #endregion

    #region Methods
    /// <summary>
    /// The dialog used to tell the player about achievements; null when the menu goes.
    /// </summary>
    public static void SetGuiAdvice(GUI_Advice oAdvice)
    {
        s_oAdvice = oAdvice;
    }

    /// <summary>
    /// Shows every achievement, done or with its progress out of Statistics' maximum (when it has
    /// one), in the advice dialog; with no dialog set (outside the main menu) it writes them to the log.
    /// </summary>
    public static void ShowAchievement()
    {
        StringBuilder oText = new StringBuilder();
        for (int i = 0; i < mk_iCount; ++i)
        {
            AchievementType eAchievement = (AchievementType)i;
            oText.Append(eAchievement.ToString()).Append(": ");
            float fMax = Statistics.GetStatsMaxProgress(eAchievement);
            if (IsAchievementDone(eAchievement))
            {
                oText.Append("done");
            }
            else if (fMax > 0f)
            {
                oText.Append(GetAchievementProgress(eAchievement)).Append(" / ").Append(fMax);
            }
            else
            {
                oText.Append("not done");
            }
            oText.Append('\n');
        }

        if (s_oAdvice != null)
        {
            s_oAdvice.ShowAdvice(mk_sTitle, oText.ToString(), null, false);
        }
        else
        {
            Debug.Log(mk_sTitle + "\n" + oText.ToString());
        }
    }

    /// <summary>
    /// Wipes the done flag and progress of every achievement.
    /// </summary>
    public static void ClearStatsAndAchievements()
    {
        for (int i = 0; i < mk_iCount; ++i)
        {
            AchievementType eAchievement = (AchievementType)i;
            LantaRa.SaveLoad.SetFloat(Key(eAchievement, mk_sProgressSuffix), 0f);
            LantaRa.SaveLoad.SetInt(Key(eAchievement, mk_sDoneSuffix), 0);
        }
        LantaRa.SaveLoad.Save(true);
        Debug.Log("Stats and achievements cleared");
    }

    /// <summary>
    /// Adds the saved keys of every achievement's progress (floats) and done flag (ints), which a wiped save keeps.
    /// </summary>
    public static void AddRecordKeys(List<string> asProgressKeys, List<string> asDoneKeys)
    {
        for (int i = 0; i < mk_iCount; ++i)
        {
            asProgressKeys.Add(Key((AchievementType)i, mk_sProgressSuffix));
            asDoneKeys.Add(Key((AchievementType)i, mk_sDoneSuffix));
        }
    }

    public static float GetAchievementProgress(AchievementType eAchievement)
    {
        return LantaRa.SaveLoad.GetFloat(Key(eAchievement, mk_sProgressSuffix), 0f);
    }

    /// <summary>
    /// Records fProgress out of fTotal; reaching fTotal marks the achievement done. True when it
    /// was recorded.
    /// </summary>
    public static bool SetAchievementProgress(AchievementType eAchievement, float fProgress, float fTotal)
    {
        LantaRa.SaveLoad.SetFloat(Key(eAchievement, mk_sProgressSuffix), fProgress);
        if (fProgress >= fTotal && !IsAchievementDone(eAchievement))
        {
            SetDone(eAchievement);
        }
        return true;
    }

    /// <summary>
    /// Marks the achievement done, with iValue as its progress; true when it was recorded.
    /// </summary>
    public static bool SetAchievementDone(AchievementType eAchievement, int iValue)
    {
        LantaRa.SaveLoad.SetFloat(Key(eAchievement, mk_sProgressSuffix), iValue);
        if (!IsAchievementDone(eAchievement))
        {
            SetDone(eAchievement);
        }
        return true;
    }

    public static bool IsAchievementDone(AchievementType eAchievement)
    {
        return LantaRa.SaveLoad.GetInt(Key(eAchievement, mk_sDoneSuffix), 0) != 0;
    }

    private static void SetDone(AchievementType eAchievement)
    {
        LantaRa.SaveLoad.SetInt(Key(eAchievement, mk_sDoneSuffix), 1);
        Debug.Log("Achievement unlocked: " + eAchievement.ToString());
    }

    private static string Key(AchievementType eAchievement, string sSuffix)
    {
        return mk_sKeyPrefix + eAchievement.ToString() + sSuffix;
    }
    #endregion
}
