/// <summary>
/// Counts the collectables caught, per level and in all.
/// </summary>
public static class CollectableManager
{
    #region Methods
    public static float LevelCollectableCollected(string sLevel)
    {
        return 0f;
    }

    public static float LevelCollectableCount(string sLevel)
    {
        return 0f;
    }
    #endregion

    #region Properties
    public static int TotalCollectableCount
    {
        get { return 0; }
    }
    #endregion
}
