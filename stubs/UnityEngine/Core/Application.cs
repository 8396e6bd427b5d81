// Stand-in for Unity's UnityEngine.Application and LogType: quit flag, recorded URLs, data folder, log events.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public sealed partial class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		#region Fields
		internal static bool s_bQuitRequested;
		internal static readonly List<string> s_asOpenedUrls = new List<string>();
		internal static string s_sPersistentDataPath = Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityEngineStandIn");
		#endregion

		#region Events
		public static event LogCallback logMessageReceived;
		public static event LogCallback logMessageReceivedThreaded;

		internal static void RaiseLog(string sCondition, string sStackTrace, LogType eType)
		{
			LogCallback oHandler = logMessageReceived;
			if (oHandler != null)
			{
				oHandler(sCondition, sStackTrace, eType);
			}
			oHandler = logMessageReceivedThreaded;
			if (oHandler != null)
			{
				oHandler(sCondition, sStackTrace, eType);
			}
		}
		#endregion

		#region Members
		public static bool isPlaying
		{
			get { return true; }
		}

		/// <summary>The engine era the game was written for.</summary>
		public static string unityVersion
		{
			get { return "5.6.0f3"; }
		}

		/// <summary>A folder of the user's (the host may point it elsewhere); PlayerPrefs are saved there.</summary>
		public static string persistentDataPath
		{
			get { return s_sPersistentDataPath; }
		}

		/// <summary>Sets the flag that ends the host's frames; PlayerPrefs are saved as the engine does at quit.</summary>
		public static void Quit()
		{
			s_bQuitRequested = true;
			PlayerPrefs.Save();
		}

		public static void OpenURL(string url)
		{
			s_asOpenedUrls.Add(url);
		}

		internal static void Reset()
		{
			s_bQuitRequested = false;
			s_asOpenedUrls.Clear();
			logMessageReceived = null;
			logMessageReceivedThreaded = null;
		}
		#endregion
	}
}
