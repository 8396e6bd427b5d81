/// <summary>
/// The level's keys.
/// </summary>
public static class KeyManager
{
    #region Constants
    /// <summary>
    /// Suffix of the save key of an owned key: level name + key name + this.
    /// </summary>
    public const string KeyOwnedSave = "_Owned";
    #endregion
}
