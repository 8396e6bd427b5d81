using LantaRa;

/// <summary>
/// The sound and music switches, kept across starts in the save (both on until first changed).
/// </summary>
public static class Options
{
    #region Constants
    public const string SoundOnKey = "Options_SoundOn";
    public const string MusicOnKey = "Options_MusicOn";
    #endregion

    #region Methods
    public static void SetMusicOn(bool bOn)
    {
        SaveLoad.SetInt(MusicOnKey, bOn ? 1 : 0);
    }

    public static void SetSoundOn(bool bOn)
    {
        SaveLoad.SetInt(SoundOnKey, bOn ? 1 : 0);
    }

    public static bool IsMusicOn()
    {
        return SaveLoad.GetInt(MusicOnKey, 1) == 1;
    }

    public static bool IsSoundOn()
    {
        return SaveLoad.GetInt(SoundOnKey, 1) == 1;
    }
    #endregion
}
