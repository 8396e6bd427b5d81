// Stand-in for InControl's Utility.GetWindowsVersion and VersionInfo.UnityVersion (the game's modified copy of the
// gamepad library). Not the library's code; written from the game's callers.
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace InControl
{
    public static class Utility
    {
        /// <summary>
        /// "Windows 10", "Windows 8.1"… from the running system; on another system its own description.
        /// </summary>
        public static string GetWindowsVersion()
        {
            OperatingSystem oSystem = Environment.OSVersion;
            if (oSystem.Platform != PlatformID.Win32NT)
            {
                return RuntimeInformation.OSDescription;
            }
            Version oVersion = oSystem.Version;
            if (oVersion.Major >= 10)
            {
                return "Windows 10";
            }
            if (oVersion.Major == 6 && oVersion.Minor >= 1)
            {
                return "Windows " + (oVersion.Minor == 1 ? "7" : oVersion.Minor == 2 ? "8" : "8.1");
            }
            return "Windows " + oVersion.Major + "." + oVersion.Minor;
        }
    }

    /// <summary>
    /// A version as major.minor.patch and a build number.
    /// </summary>
    public struct VersionInfo
    {
        #region Variables
        public int Major;
        public int Minor;
        public int Patch;
        public int Build;
        #endregion

        #region Methods
        public VersionInfo(int iMajor, int iMinor, int iPatch, int iBuild)
        {
            Major = iMajor;
            Minor = iMinor;
            Patch = iPatch;
            Build = iBuild;
        }

        /// <summary>
        /// The engine's version, read from Application.unityVersion ("5.6.0f3": 5, 6, 0, 3).
        /// </summary>
        public static VersionInfo UnityVersion()
        {
            string[] asParts = Application.unityVersion.Split('.', 'a', 'b', 'f', 'p');
            int[] aiNumbers = new int[4];
            for (int i = 0; i < aiNumbers.Length && i < asParts.Length; i++)
            {
                int.TryParse(asParts[i], out aiNumbers[i]);
            }
            return new VersionInfo(aiNumbers[0], aiNumbers[1], aiNumbers[2], aiNumbers[3]);
        }
        #endregion
    }
}
