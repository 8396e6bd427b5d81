namespace LantaRa.Debugging
{
    /// <summary>
    /// Debug log written to a file.
    /// </summary>
    public static class DebugFileLogs
    {
        #region Methods
        public static void Log(string sMessage)
        {
        }
        #endregion
    }
}
