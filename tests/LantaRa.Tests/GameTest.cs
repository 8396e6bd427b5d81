// Shared base of the game's tests: a fresh world with the start's scenes, a temp data folder and the log kept.
using System;
using System.Collections.Generic;
using System.IO;
using LantaRa.Start;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LantaRa.Tests
{
	/// <summary>
	/// Each test gets a reset engine, its own PersistentDataPath (deleted after), the start's scene builders and the
	/// game's log (Errors: errors and exceptions only).
	/// </summary>
	public abstract class GameTest : IDisposable
	{
		#region Fields
		protected readonly string m_sDataPath;
		protected readonly List<string> m_asLog = new List<string>();
		protected readonly List<string> m_asErrors = new List<string>();
		#endregion

		#region Methods
		protected GameTest()
		{
			EngineHost.Reset();
			m_sDataPath = Path.Combine(Path.GetTempPath(), "lantara-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(m_sDataPath);
			EngineHost.PersistentDataPath = m_sDataPath;
			Application.logMessageReceived += OnLog;
			Scenes.Register();
		}

		public virtual void Dispose()
		{
			EngineHost.Reset();
			try
			{
				Directory.Delete(m_sDataPath, true);
			}
			catch (IOException)
			{
			}
		}

		/// <summary>
		/// Loads the scene (main menu or a level) and runs one frame, so Start has run.
		/// </summary>
		protected void LoadScene(string sName)
		{
			SceneManager.LoadScene(sName);
			EngineHost.Step(Program.mk_fStep);
		}

		/// <summary>
		/// Frames of the start's fixed step for that many seconds.
		/// </summary>
		protected void Run(float fSeconds)
		{
			EngineHost.Run(fSeconds, Program.mk_fStep);
		}

		/// <summary>
		/// Clicks the shown button of that name (then one frame); false if none is shown.
		/// </summary>
		protected bool Click(string sName)
		{
			bool bFound = Program.Click(sName);
			EngineHost.Step(Program.mk_fStep);
			return bFound;
		}

		protected static T Find<T>() where T : UnityEngine.Object
		{
			return UnityEngine.Object.FindObjectOfType<T>();
		}

		private void OnLog(string sCondition, string sStackTrace, LogType eType)
		{
			m_asLog.Add(sCondition);
			if (eType == LogType.Error || eType == LogType.Exception || eType == LogType.Assert)
			{
				m_asErrors.Add(eType + ": " + sCondition + "\n" + sStackTrace);
			}
		}
		#endregion
	}
}
