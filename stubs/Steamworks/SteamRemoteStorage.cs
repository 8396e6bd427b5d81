// Stand-in for Steamworks.NET's SteamRemoteStorage (Steam Cloud files). There is no Steam client here and nobody is
// signed in, so the cloud holds a file only when a test puts one there through SteamworksHost.PutCloudFile; nothing
// is sent anywhere. Not the library's code; written from the game's CloudSaveLoadManager.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamRemoteStorage
    {
        internal static readonly Dictionary<string, byte[]> s_dicFiles = new Dictionary<string, byte[]>();

        public static bool FileExists(string pchFile)
        {
            return s_dicFiles.ContainsKey(pchFile);
        }

        public static int GetFileSize(string pchFile)
        {
            byte[] abData;
            return s_dicFiles.TryGetValue(pchFile, out abData) ? abData.Length : 0;
        }

        /// <summary>
        /// Copies up to cubDataToRead bytes of the file into pvData; the count read (0 when there is no such file).
        /// </summary>
        public static int FileRead(string pchFile, byte[] pvData, int cubDataToRead)
        {
            byte[] abData;
            if (!s_dicFiles.TryGetValue(pchFile, out abData))
            {
                return 0;
            }
            int iCount = Math.Min(cubDataToRead, abData.Length);
            Array.Copy(abData, pvData, iCount);
            return iCount;
        }
    }

    /// <summary>
    /// The stand-in's host side, not Steamworks.NET's API: a test puts a file in the cloud, or empties it.
    /// </summary>
    public static class SteamworksHost
    {
        public static void PutCloudFile(string sName, byte[] abData)
        {
            SteamRemoteStorage.s_dicFiles[sName] = (byte[])abData.Clone();
        }

        public static void ClearCloud()
        {
            SteamRemoteStorage.s_dicFiles.Clear();
        }
    }
}
