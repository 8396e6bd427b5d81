/// <summary>
/// The game's side of the platform's achievements: done flags and progress of each achievement.
/// </summary>
public static class UnityAchievementManager
{
    #region Methods
    /// <summary>
    /// The dialog used to tell the player about achievements; null when the menu goes.
    /// </summary>
    public static void SetGuiAdvice(GUI_Advice oAdvice)
    {
    }

    /// <summary>
    /// Shows the platform's achievements.
    /// </summary>
    public static void ShowAchievement()
    {
    }

    public static void ClearStatsAndAchievements()
    {
    }

    public static float GetAchievementProgress(AchievementType eAchievement)
    {
        return 0f;
    }

    /// <summary>
    /// Records fProgress out of fTotal; true when it was recorded.
    /// </summary>
    public static bool SetAchievementProgress(AchievementType eAchievement, float fProgress, float fTotal)
    {
        return false;
    }

    /// <summary>
    /// Marks the achievement done; true when it was recorded.
    /// </summary>
    public static bool SetAchievementDone(AchievementType eAchievement, int iValue)
    {
        return false;
    }

    public static bool IsAchievementDone(AchievementType eAchievement)
    {
        return false;
    }
    #endregion
}
