using System;
using System.IO;
using UnityEngine;

namespace LantaRa.Debugging
{
    /// <summary>
    /// Debug log written to a file: each message a line of DebugLogs.txt in the persistent data folder.
    /// </summary>
    public static class DebugFileLogs
    {
        #region Variables
        private const string mk_sFileName = "DebugLogs.txt";
        #endregion

        #region Methods
        public static void Log(string sMessage)
        {
            Debug.Log(sMessage);
            File.AppendAllText(Path.Combine(Application.persistentDataPath, mk_sFileName), DateTime.Now.ToString("s") + " " + sMessage + Environment.NewLine);
        }
        #endregion
    }
}
