/// <summary>
/// The sound and music switches, kept across starts.
/// </summary>
public static class Options
{
    #region Methods
    public static void SetMusicOn(bool bOn)
    {
    }

    public static void SetSoundOn(bool bOn)
    {
    }

    public static bool IsMusicOn()
    {
        return false;
    }

    public static bool IsSoundOn()
    {
        return false;
    }
    #endregion
}
