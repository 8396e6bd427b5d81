/// <summary>
/// The game's side of the platform's cloud save.
/// </summary>
public static class CloudSaveLoadManager
{
    #region Methods
    /// <summary>
    /// The dialog used to ask the player about the cloud save; null when the menu goes.
    /// </summary>
    public static void SetGuiAdvice(GUI_Advice oAdvice)
    {
    }
    #endregion
}
