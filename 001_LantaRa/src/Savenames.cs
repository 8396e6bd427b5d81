/// <summary>
/// Names of saved keys, and of the main menu scene.
/// </summary>
public static class Savenames
{
    #region Constants
    /// <summary>
    /// The main menu scene.
    /// </summary>
    public const string MainMenu = "MainMenu";
    /// <summary>
    /// The scene of the level played last.
    /// </summary>
    public const string LatestPlayedLevel = "LatestPlayedLevel";
    /// <summary>
    /// Followed by an EPower: the EMask state of that power.
    /// </summary>
    public const string GodPowerPrefix = "GodPower_";
    /// <summary>
    /// Followed by a level name: the last spawn point reached on that level.
    /// </summary>
    public const string LastSpawnPointOnLevel = "LastSpawnPointOnLevel_";
    /// <summary>
    /// 1 once the first mask is caught.
    /// </summary>
    public const string FirstMaskCatched = "FirstMaskCatched";
    #endregion
}
