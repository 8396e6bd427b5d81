// The game's start: does the engine's part (loads the scenes, runs the frames) and takes a player's input as typed lines.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace LantaRa.Start
{
	/// <summary>
	/// Loads the main menu, then for each typed line (a key name, hold KEY, release KEY, click NAME, wait SECONDS; point X Y
	/// (the mouse), touch FINGER X Y, untouch FINGER, pad NAME (none: no pad), axis NAME VALUE; mouse buttons and pad buttons are keys:
	/// "mouse 0", "joystick 1 button 0") runs
	/// frames and prints what the game logged, the scene and the panels shown. End of input or Application.Quit ends it.
	/// Persistent data: the folder of LANTARA_DATA or of the first argument, else the engine stand-in's default.
	/// </summary>
	public static class Program
	{
		#region Constants
		/// <summary>
		/// Seconds per frame.
		/// </summary>
		public const float mk_fStep = 1f / 60f;
		#endregion

		#region Fields
		private static readonly List<string> s_asLog = new List<string>();

		/// <summary>
		/// The fingers on the screen (touch/untouch lines).
		/// </summary>
		private static readonly Dictionary<int, Touch> s_dicTouches = new Dictionary<int, Touch>();
		private static TextWriter s_oOut;
		private static string s_sLastLog;
		private static int s_iRepeats;
		private static int s_iUrlsShown;
		#endregion

		#region Methods
		public static int Main(string[] asArgs)
		{
			string sData = asArgs.Length > 0 ? asArgs[0] : Environment.GetEnvironmentVariable("LANTARA_DATA");
			// The engine stand-in also writes each log line to the console; here they are printed once, after each line.
			s_oOut = Console.Out;
			Console.SetOut(TextWriter.Null);
			Console.SetError(TextWriter.Null);
			EngineHost.Reset();
			if (!string.IsNullOrEmpty(sData))
			{
				EngineHost.PersistentDataPath = sData;
			}
			Application.logMessageReceived += OnLog;
			Scenes.Register();
			SceneManager.LoadScene(Savenames.MainMenu);
			EngineHost.Step(mk_fStep);
			Print("start");
			string sLine;
			while (!EngineHost.IsQuitRequested && (sLine = Console.ReadLine()) != null)
			{
				sLine = sLine.Trim();
				if (sLine.Length == 0)
				{
					continue;
				}
				try
				{
					Do(sLine);
				}
				catch (ArgumentException oException)
				{
					s_asLog.Add("(input) " + oException.Message);
				}
				Print(sLine);
			}
			return 0;
		}

		/// <summary>
		/// One typed line: its input, then its frames.
		/// </summary>
		private static void Do(string sLine)
		{
			string[] asParts = sLine.Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			string sArg = asParts.Length > 1 ? asParts[1].Trim() : string.Empty;
			switch (asParts[0])
			{
				case "hold":
					ToKey(sArg, EngineHost.HoldKey, EngineHost.HoldKey);
					EngineHost.Step(mk_fStep);
					break;
				case "release":
					ToKey(sArg, EngineHost.ReleaseKey, EngineHost.ReleaseKey);
					EngineHost.Step(mk_fStep);
					break;
				case "click":
					if (!Click(sArg))
					{
						s_asLog.Add("(input) no shown button named '" + sArg + "'");
					}
					EngineHost.Step(mk_fStep);
					break;
				case "point":
					float[] afMouse = Numbers(sArg, 2, "point X Y");
					EngineHost.SetMousePosition(new Vector3(afMouse[0], afMouse[1], 0f));
					EngineHost.Step(mk_fStep);
					break;
				case "touch":
				case "untouch":
					float[] afTouch = Numbers(sArg, asParts[0] == "touch" ? 3 : 1, asParts[0] == "touch" ? "touch FINGER X Y" : "untouch FINGER");
					s_dicTouches.Remove((int)afTouch[0]);
					if (afTouch.Length == 3)
					{
						Touch oTouch = new Touch();
						oTouch.fingerId = (int)afTouch[0];
						oTouch.position = new Vector2(afTouch[1], afTouch[2]);
						s_dicTouches.Add(oTouch.fingerId, oTouch);
					}
					EngineHost.SetTouches(new List<Touch>(s_dicTouches.Values).ToArray());
					EngineHost.Step(mk_fStep);
					break;
				case "pad":
					EngineHost.SetJoystickNames(sArg.Length > 0 ? new string[] { sArg } : new string[0]);
					EngineHost.Step(mk_fStep);
					break;
				case "axis":
					int iSpace = sArg.LastIndexOf(' ');
					EngineHost.SetAxis(iSpace > 0 ? sArg.Substring(0, iSpace) : sArg, Numbers(iSpace > 0 ? sArg.Substring(iSpace + 1) : string.Empty, 1, "axis NAME VALUE")[0]);
					EngineHost.Step(mk_fStep);
					break;
				case "wait":
					float fSeconds;
					if (!float.TryParse(sArg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fSeconds))
					{
						throw new ArgumentException("wait needs seconds, e.g. wait 2");
					}
					EngineHost.Run(fSeconds, mk_fStep);
					break;
				default:
					ToKey(sLine, EngineHost.PressKey, EngineHost.PressKey);
					EngineHost.Step(mk_fStep);
					break;
			}
		}

		/// <summary>
		/// The space-separated numbers of a typed line (exactly iCount of them, else the usage as the error).
		/// </summary>
		private static float[] Numbers(string sArg, int iCount, string sUsage)
		{
			string[] asNumbers = sArg.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			float[] afNumbers = new float[asNumbers.Length];
			for (int i = 0; i < asNumbers.Length; i++)
			{
				if (!float.TryParse(asNumbers[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out afNumbers[i]))
				{
					throw new ArgumentException(sUsage);
				}
			}
			if (afNumbers.Length != iCount)
			{
				throw new ArgumentException(sUsage);
			}
			return afNumbers;
		}

		/// <summary>
		/// Passes a KeyCode name (Escape, Space, LeftArrow...) as that key; anything else goes as a Unity key name
		/// (escape, space, left, 1...), which the engine checks.
		/// </summary>
		private static void ToKey(string sName, Action<KeyCode> oByCode, Action<string> oByName)
		{
			KeyCode eKey;
			if (Enum.TryParse(sName, true, out eKey) && Enum.IsDefined(typeof(KeyCode), eKey) && !char.IsDigit(sName[0]))
			{
				oByCode(eKey);
			}
			else
			{
				oByName(sName);
			}
		}

		/// <summary>
		/// Clicks the shown button of that name as the event system does for a mouse click. False if there is none.
		/// </summary>
		public static bool Click(string sName)
		{
			foreach (Button oButton in UnityEngine.Object.FindObjectsOfType<Button>())
			{
				if (oButton.name == sName && oButton.gameObject.activeInHierarchy)
				{
					PointerEventData oData = new PointerEventData(EventSystem.current);
					ExecuteEvents.Execute(oButton.gameObject, oData, ExecuteEvents.pointerClickHandler);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The names of the panels shown: objects with a GUI_Animator, and the loading panel, active in the hierarchy.
		/// </summary>
		public static List<string> ShownPanels()
		{
			List<string> asPanels = new List<string>();
			foreach (GUI_Animator oPanel in UnityEngine.Object.FindObjectsOfType<GUI_Animator>())
			{
				if (oPanel.gameObject.activeInHierarchy)
				{
					asPanels.Add(oPanel.name);
				}
			}
			foreach (Loading oLoading in UnityEngine.Object.FindObjectsOfType<Loading>())
			{
				asPanels.Add(oLoading.name + (oLoading.IsFading ? " (fading)" : string.Empty));
			}
			return asPanels;
		}

		/// <summary>
		/// Keeps the line (an error or exception with its first stack frame); repeats of the last line are counted.
		/// </summary>
		private static void OnLog(string sCondition, string sStackTrace, LogType eType)
		{
			string sLine = eType == LogType.Log ? sCondition : eType + ": " + sCondition;
			if (eType == LogType.Exception || eType == LogType.Error)
			{
				string sFrame = sStackTrace.Trim().Split('\n')[0].Trim();
				sLine += sFrame.Length > 0 ? " (" + sFrame + ")" : string.Empty;
			}
			if (sLine == s_sLastLog)
			{
				s_iRepeats++;
				s_asLog[s_asLog.Count - 1] = sLine + " [x" + s_iRepeats + "]";
				return;
			}
			s_sLastLog = sLine;
			s_iRepeats = 1;
			s_asLog.Add(sLine);
		}

		private static void Print(string sLine)
		{
			s_oOut.WriteLine("> " + sLine);
			foreach (string sLog in s_asLog)
			{
				s_oOut.WriteLine("  log: " + sLog);
			}
			s_asLog.Clear();
			s_sLastLog = null;
			for (; s_iUrlsShown < EngineHost.OpenedUrls.Count; s_iUrlsShown++)
			{
				s_oOut.WriteLine("  opened: " + EngineHost.OpenedUrls[s_iUrlsShown]);
			}
			s_oOut.WriteLine("  scene: " + SceneManager.GetActiveScene().name + (EngineHost.IsQuitRequested ? " (quit)" : string.Empty));
			s_oOut.WriteLine("  panels: " + string.Join(", ", ShownPanels().ToArray()));
			PrintInput();
		}

		/// <summary>
		/// The input state (off: input deactivated), the controller used last, the stick's source and the tramp's place
		/// with the screen point of its body (where a press takes it).
		/// </summary>
		private static void PrintInput()
		{
			LantaRa.InputSystem.InputManager oInput = UnityEngine.Object.FindObjectOfType<LantaRa.InputSystem.InputManager>();
			LantaRa.InputSystem.PlatformPointerInputModule oModule = UnityEngine.Object.FindObjectOfType<LantaRa.InputSystem.PlatformPointerInputModule>();
			if (oInput == null || oModule == null)
			{
				return;
			}
			string sLine = "  input: " + oInput.InputState + (oInput.IsInputActive ? string.Empty : " (off)") + ", last " + oModule.GetCurrentInputControllerProcessed();
			LantaRa.InputSystem.StickManager oSticks = UnityEngine.Object.FindObjectOfType<LantaRa.InputSystem.StickManager>();
			TBR.FSMTrampController oTramp = UnityEngine.Object.FindObjectOfType<TBR.FSMTrampController>();
			if (oSticks != null && oTramp != null)
			{
				sLine += ", stick " + oSticks.CurrentInputUsed + ", tramp at " + oTramp.transform.position;
				Collider oBody = oTramp.GetComponent<Collider>();
				if (oBody != null && Camera.main != null)
				{
					Vector3 v3Screen = Camera.main.WorldToScreenPoint(oBody.bounds.center);
					sLine += " (screen " + Mathf.RoundToInt(v3Screen.x) + " " + Mathf.RoundToInt(v3Screen.y) + ")";
				}
			}
			s_oOut.WriteLine(sLine);
		}
		#endregion
	}
}
