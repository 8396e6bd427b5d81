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
	/// (the mouse), touch FINGER X Y, untouch FINGER, pad NAME (none: no pad; given first: plugged in at launch), axis NAME VALUE; mouse buttons and pad buttons are keys:
	/// "mouse 0", "joystick 1 button 0") runs
	/// frames and prints what the game logged, the scene and the panels shown. End of input or Application.Quit ends it.
	/// Persistent data: the folder of LANTARA_DATA or of the first argument, else the engine stand-in's default. A second
	/// argument names the scene loaded instead of the main menu (TestScene.mk_sName: the input test scene). The texts of
	/// the GUI labels drawn, and the sounds and particle effects that began, are printed too.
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
		/// <summary>
		/// The sounds and particle effects playing at the last print.
		/// </summary>
		private static HashSet<string> s_asPlaying = new HashSet<string>();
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
			// A pad named on the first line is plugged in at launch, before the first frame.
			string sLine = Console.ReadLine();
			string sStart = "start";
			if (sLine != null && sLine.Trim().StartsWith("pad ", StringComparison.Ordinal))
			{
				EngineHost.SetJoystickNames(sLine.Trim().Substring(4).Trim());
				sStart += " (" + sLine.Trim() + ")";
				sLine = string.Empty;
			}
			SceneManager.LoadScene(asArgs.Length > 1 ? asArgs[1] : Savenames.MainMenu);
			EngineHost.Step(mk_fStep);
			Print(sStart);
			for (; !EngineHost.IsQuitRequested && sLine != null; sLine = Console.ReadLine())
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
				case "choose":
					Choose(sArg);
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
					// The press's frame, then the frame it is let go in (where a mouse button's click lands).
					ToKey(sLine, EngineHost.PressKey, EngineHost.PressKey);
					EngineHost.Step(mk_fStep);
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
		/// Clicks the shown button (or dropdown, or its list's item) of that name as the event system does for a mouse
		/// click. False if there is none.
		/// </summary>
		public static bool Click(string sName)
		{
			foreach (Selectable oButton in UnityEngine.Object.FindObjectsOfType<Selectable>())
			{
				if (oButton.name == sName && oButton.gameObject.activeInHierarchy && (oButton is Button || oButton is Dropdown || oButton is Toggle))
				{
					PointerEventData oData = new PointerEventData(EventSystem.current);
					ExecuteEvents.Execute(oButton.gameObject, oData, ExecuteEvents.pointerClickHandler);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// "choose DROPDOWN OPTION": clicks the shown dropdown, which opens its list, and a frame later the list's item
		/// of that option's text, as a player picks an option with the mouse.
		/// </summary>
		public static void Choose(string sArg)
		{
			int iSpace = sArg.IndexOf(' ');
			string sName = iSpace > 0 ? sArg.Substring(0, iSpace) : sArg;
			string sOption = iSpace > 0 ? sArg.Substring(iSpace + 1).Trim() : string.Empty;
			GameObject oDropdown = GameObject.Find(sName);
			if (oDropdown == null || oDropdown.GetComponent<Dropdown>() == null || !Click(sName))
			{
				throw new ArgumentException("no shown dropdown named '" + sName + "' (choose DROPDOWN OPTION)");
			}
			EngineHost.Step(mk_fStep);
			List<string> asOptions = new List<string>();
			foreach (Toggle oItem in oDropdown.GetComponentsInChildren<Toggle>())
			{
				if (oItem.name.EndsWith(": " + sOption, StringComparison.Ordinal))
				{
					ExecuteEvents.Execute(oItem.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
					EngineHost.Step(mk_fStep);
					return;
				}
				asOptions.Add(oItem.GetComponentInChildren<Text>().text);
			}
			throw new ArgumentException(sName + " has no option '" + sOption + "' (" + string.Join(", ", asOptions.ToArray()) + "); its list stays open");
		}

		/// <summary>
		/// The names of the panels shown: objects with a GUI_Animator, and the loading panel, active in the hierarchy; and
		/// the images showing a film that plays.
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
			foreach (RawImage oImage in UnityEngine.Object.FindObjectsOfType<RawImage>())
			{
				MovieTexture oFilm = oImage.texture as MovieTexture;
				if (oImage.gameObject.activeInHierarchy && oFilm != null && oFilm.isPlaying)
				{
					asPanels.Add(oImage.name + " (film " + oFilm.name + ")");
				}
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
			PrintAdvice();
			PrintStarted();
			foreach (string sLabel in EngineHost.GuiLabels)
			{
				s_oOut.WriteLine("  gui: " + sLabel.Trim().Replace("\n", " | "));
			}
			PrintPointer();
			PrintInput();
		}

		/// <summary>
		/// The advice dialog's title and text while it shows.
		/// </summary>
		private static void PrintAdvice()
		{
			GameObject oTitle = GameObject.Find("AdviceTitle");
			GameObject oContent = GameObject.Find("AdviceContent");
			if (oTitle != null && oContent != null)
			{
				s_oOut.WriteLine("  advice: " + oTitle.GetComponent<Text>().text + ": " + oContent.GetComponent<Text>().text.Trim().Replace("\n", " | "));
			}
		}

		/// <summary>
		/// What the mouse pointer is over, and the tooltip's text while it shows; nothing when it is over nothing.
		/// </summary>
		private static void PrintPointer()
		{
			GameObject oOver = EngineHost.PointerOver;
			ToolTip oToolTip = UnityEngine.Object.FindObjectOfType<ToolTip>();
			Transform trText = oToolTip != null ? oToolTip.transform.Find("ToolTipText") : null;
			Text oText = trText != null ? trText.GetComponent<Text>() : null;
			if (oOver != null)
			{
				s_oOut.WriteLine("  pointer over: " + oOver.name + (oText != null && oText.enabled ? ", tooltip: " + oText.text : string.Empty));
			}
		}

		/// <summary>
		/// The sounds (a MasterAudio group's, by the group's name) and particle effects that began playing since the last
		/// print.
		/// </summary>
		private static void PrintStarted()
		{
			HashSet<string> asPlaying = new HashSet<string>();
			foreach (AudioSource oSource in UnityEngine.Object.FindObjectsOfType<AudioSource>())
			{
				if (oSource.isPlaying)
				{
					asPlaying.Add("sound " + (oSource.transform.parent != null ? oSource.transform.parent.name : oSource.name));
				}
			}
			foreach (ParticleSystem oParticles in UnityEngine.Object.FindObjectsOfType<ParticleSystem>())
			{
				if (oParticles.isPlaying)
				{
					asPlaying.Add("fx " + oParticles.name);
				}
			}
			List<string> asStarted = new List<string>();
			foreach (string sPlaying in asPlaying)
			{
				if (!s_asPlaying.Contains(sPlaying))
				{
					asStarted.Add(sPlaying);
				}
			}
			s_asPlaying = asPlaying;
			if (asStarted.Count > 0)
			{
				s_oOut.WriteLine("  started: " + string.Join(", ", asStarted.ToArray()));
			}
		}

		/// <summary>
		/// The input state (off: input deactivated), the controller used last, the pad's selected world object and its
		/// held pointer, the stick's source and the tramp's place with the screen point of its body (where a press
		/// takes it).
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
			GameObject oSelected = oModule.PlatformEventSystem != null ? oModule.PlatformEventSystem.currentSelectedGameObject : null;
			sLine += (Cursor.visible ? string.Empty : ", cursor hidden") + (oSelected != null ? ", selected " + oSelected.name : string.Empty);
			JoystickNavigation oNavigation = UnityEngine.Object.FindObjectOfType<JoystickNavigation>();
			if (oNavigation != null && oNavigation.GetCurrentWorldSelectable() != null)
			{
				sLine += ", pad on " + oNavigation.GetCurrentWorldSelectable().name + " at " + oNavigation.GetCurrentWorldSelectable().transform.position;
			}
			UnityEngine.EventSystems.PointerEventData oPadPointer;
			if (oModule.PadPointerHeld && oModule.GetPointerData(0, out oPadPointer))
			{
				sLine += ", pad pointer " + Mathf.RoundToInt(oPadPointer.position.x) + " " + Mathf.RoundToInt(oPadPointer.position.y);
			}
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
