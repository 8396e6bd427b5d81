// Stand-in for Unity's UnityEngine.PlayerPrefs: a key/value store kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Values live in memory and are written to the file by Save (and at Application.Quit), as the engine does.
	/// The file is read again after EngineHost.Reset, so a saved game is there at the next start.
	/// </summary>
	public sealed partial class PlayerPrefs
	{
		#region Fields
		private const string mk_sFileName = "PlayerPrefs.txt";
		private static Dictionary<string, object> s_oValues;
		#endregion

		#region Storage
		internal static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, mk_sFileName); }
		}

		private static Dictionary<string, object> Values
		{
			get
			{
				if (s_oValues == null)
				{
					s_oValues = Load();
				}
				return s_oValues;
			}
		}

		/// <summary>One line a key: type letter (i, f, s), key and value, tab-separated and escaped.</summary>
		private static Dictionary<string, object> Load()
		{
			Dictionary<string, object> oValues = new Dictionary<string, object>();
			if (!File.Exists(FilePath))
			{
				return oValues;
			}
			foreach (string sLine in File.ReadAllLines(FilePath, Encoding.UTF8))
			{
				string[] asParts = sLine.Split('\t');
				if (asParts.Length != 3)
				{
					continue;
				}
				string sKey = Uri.UnescapeDataString(asParts[1]);
				string sValue = Uri.UnescapeDataString(asParts[2]);
				if (asParts[0] == "i")
				{
					oValues[sKey] = int.Parse(sValue, CultureInfo.InvariantCulture);
				}
				else if (asParts[0] == "f")
				{
					oValues[sKey] = float.Parse(sValue, CultureInfo.InvariantCulture);
				}
				else
				{
					oValues[sKey] = sValue;
				}
			}
			return oValues;
		}

		public static void Save()
		{
			if (s_oValues == null)
			{
				return;
			}
			StringBuilder oText = new StringBuilder();
			foreach (KeyValuePair<string, object> oPair in s_oValues)
			{
				string sType = oPair.Value is int ? "i" : oPair.Value is float ? "f" : "s";
				string sValue = oPair.Value is float ? ((float)oPair.Value).ToString("R", CultureInfo.InvariantCulture)
					: Convert.ToString(oPair.Value, CultureInfo.InvariantCulture);
				oText.Append(sType).Append('\t').Append(Uri.EscapeDataString(oPair.Key)).Append('\t')
					.Append(Uri.EscapeDataString(sValue)).Append('\n');
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, oText.ToString(), Encoding.UTF8);
		}

		/// <summary>Drops the values in memory (unsaved changes are lost); the file is read at the next use.</summary>
		internal static void Reset()
		{
			s_oValues = null;
		}
		#endregion

		#region Get and set
		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object oValue;
			return Values.TryGetValue(key, out oValue) && oValue is int ? (int)oValue : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object oValue;
			return Values.TryGetValue(key, out oValue) && oValue is float ? (float)oValue : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			object oValue;
			return Values.TryGetValue(key, out oValue) && oValue is string ? (string)oValue : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value ?? "";
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
		}

		public static void DeleteAll()
		{
			Values.Clear();
		}
		#endregion
	}
}
