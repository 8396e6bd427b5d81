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

		/// <summary>
		/// Plugs a pad in and chooses it in the options as a player does (the main menu's, else the pause menu's),
		/// which hides the cursor, and closes them again.
		/// </summary>
		protected void ChooseTheGamepadInTheOptions()
		{
			EngineHost.SetJoystickNames("Xbox One Controller");
			EngineHost.Step(Program.mk_fStep);
			bool bPaused = Click("PauseButton");
			Click(bPaused ? "PauseOptionsButton" : "OptionsButton");
			Click("OptionsGamepadButton");
			Click("OptionsBackButton");
			if (bPaused)
			{
				Click("ResumeButton");
			}
		}

		/// <summary>
		/// Walks the tramp past x with the arrow key held, pressing it again where the tramp stopped (a mask taken on
		/// the way turns input off for a moment); fails if the tramp stays put on two presses.
		/// </summary>
		protected void WalkTo(float fX)
		{
			Transform oTramp = Find<Keeper>().TrampTransform;
			float fSign = Mathf.Sign(fX - oTramp.position.x);
			KeyCode eKey = fSign > 0f ? KeyCode.RightArrow : KeyCode.LeftArrow;
			bool bPad = Input.GetJoystickNames().Length > 0;
			for (int iStill = 0; (fX - oTramp.position.x) * fSign > 0f; )
			{
				float fFrom = oTramp.position.x;
				if (bPad)
				{
					EngineHost.SetAxis("joystick 1 analog 0", fSign);
				}
				else
				{
					EngineHost.HoldKey(eKey);
				}
				for (int i = 0; i < 90 && (fX - oTramp.position.x) * fSign > 0f; i++)
				{
					EngineHost.Step(Program.mk_fStep);
				}
				EngineHost.ReleaseKey(eKey);
				EngineHost.SetAxis("joystick 1 analog 0", 0f);
				Run(0.1f);
				iStill = oTramp.position.x == fFrom ? iStill + 1 : 0;
				if (iStill == 2)
				{
					throw new InvalidOperationException("the tramp stays at " + oTramp.position);
				}
			}
		}

		/// <summary>
		/// A jump with the arrow key held (RightArrow, LeftArrow), until it lands.
		/// </summary>
		protected void JumpWith(KeyCode eKey)
		{
			EngineHost.HoldKey(eKey);
			EngineHost.Step(Program.mk_fStep);
			EngineHost.PressKey(KeyCode.Space);
			Run(0.9f);
			EngineHost.ReleaseKey(eKey);
			Run(0.1f);
		}

		/// <summary>
		/// From the spawn point's side, walks the tramp into the pit past it, until the fall kills it.
		/// </summary>
		protected void WalkIntoThePit()
		{
			WalkTo(44.5f);
			TBR.FSMTrampController oTramp = Find<TBR.FSMTrampController>();
			for (int i = 0; i < 120 && !oTramp.IsDead; i++)
			{
				EngineHost.Step(Program.mk_fStep);
			}
		}

		/// <summary>
		/// True while the level's sound group of that name plays.
		/// </summary>
		protected static bool SoundPlaying(string sGroup)
		{
			return GameObject.Find(sGroup).GetComponentInChildren<AudioSource>().isPlaying;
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
