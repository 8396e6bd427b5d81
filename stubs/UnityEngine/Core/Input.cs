// Stand-in for Unity's UnityEngine.Input, Touch and TouchPhase: reads what the host (EngineHost) sets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public partial struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>
	/// Keys are held or pressed by the host; the down and up edges come from the held state of this frame and the last.
	/// </summary>
	public sealed partial class Input
	{
		#region Fields
		internal static readonly HashSet<KeyCode> s_oHeld = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> s_oPressedOnce = new HashSet<KeyCode>();
		private static HashSet<KeyCode> s_oNow = new HashSet<KeyCode>();
		private static HashSet<KeyCode> s_oBefore = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> s_oAxes = new Dictionary<string, float>();
		internal static Vector3 s_v3MousePosition;
		internal static Touch[] s_aoTouches = new Touch[0];
		internal static string[] s_asJoystickNames = new string[0];
		private static Dictionary<string, KeyCode> s_oKeyNames;
		#endregion

		#region Frame
		/// <summary>Called by the host as a frame begins: this frame's keys are the held ones plus those pressed once.</summary>
		internal static void BeginFrame()
		{
			s_oBefore = s_oNow;
			s_oNow = new HashSet<KeyCode>(s_oHeld);
			s_oNow.UnionWith(s_oPressedOnce);
			s_oPressedOnce.Clear();
			// As simulateMouseWithTouches (on by default): the first finger is also the left mouse button, there.
			if (s_aoTouches.Length > 0 && s_aoTouches[0].phase != TouchPhase.Ended && s_aoTouches[0].phase != TouchPhase.Canceled)
			{
				s_oNow.Add(KeyCode.Mouse0);
				s_v3MousePosition = s_aoTouches[0].position;
			}
		}

		internal static void Reset()
		{
			s_oHeld.Clear();
			s_oPressedOnce.Clear();
			s_oNow = new HashSet<KeyCode>();
			s_oBefore = new HashSet<KeyCode>();
			s_oAxes.Clear();
			s_v3MousePosition = Vector3.zero;
			s_aoTouches = new Touch[0];
			s_asJoystickNames = new string[0];
		}
		#endregion

		#region Keys
		public static bool GetKey(KeyCode key)
		{
			return s_oNow.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_oNow.Contains(key) && !s_oBefore.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return !s_oNow.Contains(key) && s_oBefore.Contains(key);
		}

		public static bool GetKey(string name)
		{
			return GetKey(KeyFromName(name));
		}

		public static bool GetKeyDown(string name)
		{
			return GetKeyDown(KeyFromName(name));
		}

		public static bool GetKeyUp(string name)
		{
			return GetKeyUp(KeyFromName(name));
		}

		public static bool anyKey
		{
			get { return s_oNow.Count > 0; }
		}

		public static bool anyKeyDown
		{
			get
			{
				foreach (KeyCode eKey in s_oNow)
				{
					if (!s_oBefore.Contains(eKey))
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>Unity's key names ("escape", "left shift", "[1]", "joystick 1 button 0"…).</summary>
		internal static KeyCode KeyFromName(string sName)
		{
			if (s_oKeyNames == null)
			{
				s_oKeyNames = BuildKeyNames();
			}
			KeyCode eKey;
			if (sName == null || !s_oKeyNames.TryGetValue(sName, out eKey))
			{
				throw new ArgumentException("Input Key named: " + sName + " is unknown");
			}
			return eKey;
		}

		private static Dictionary<string, KeyCode> BuildKeyNames()
		{
			Dictionary<string, KeyCode> oNames = new Dictionary<string, KeyCode>();
			for (int i = 0; i < 26; i++)
			{
				oNames[((char)('a' + i)).ToString()] = KeyCode.A + i;
			}
			for (int i = 0; i < 10; i++)
			{
				oNames[i.ToString()] = KeyCode.Alpha0 + i;
				oNames["[" + i + "]"] = KeyCode.Keypad0 + i;
			}
			for (int i = 1; i <= 15; i++)
			{
				oNames["f" + i] = KeyCode.F1 + i - 1;
			}
			for (int i = 0; i <= 6; i++)
			{
				oNames["mouse " + i] = KeyCode.Mouse0 + i;
			}
			for (int i = 0; i < 20; i++)
			{
				oNames["joystick button " + i] = KeyCode.JoystickButton0 + i;
				for (int j = 1; j <= 8; j++)
				{
					oNames["joystick " + j + " button " + i] = KeyCode.Joystick1Button0 + (j - 1) * 20 + i;
				}
			}
			string[] asNames = { "[.]", "[/]", "[*]", "[-]", "[+]", "enter", "equals", "up", "down", "right", "left", "insert",
				"home", "end", "page up", "page down", "backspace", "tab", "clear", "return", "pause", "escape", "space", "delete",
				"numlock", "caps lock", "scroll lock", "right shift", "left shift", "right ctrl", "left ctrl", "right alt",
				"left alt", "right cmd", "left cmd", "alt gr", "help", "print screen", "sys req", "break", "menu",
				"!", "\"", "#", "$", "&", "'", "(", ")", "*", "+", ",", "-", ".", "/", ":", ";", "<", "=", ">", "?", "@",
				"[", "\\", "]", "^", "_", "`" };
			KeyCode[] aeKeys = { KeyCode.KeypadPeriod, KeyCode.KeypadDivide, KeyCode.KeypadMultiply, KeyCode.KeypadMinus,
				KeyCode.KeypadPlus, KeyCode.KeypadEnter, KeyCode.KeypadEquals, KeyCode.UpArrow, KeyCode.DownArrow,
				KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.Insert, KeyCode.Home, KeyCode.End, KeyCode.PageUp, KeyCode.PageDown,
				KeyCode.Backspace, KeyCode.Tab, KeyCode.Clear, KeyCode.Return, KeyCode.Pause, KeyCode.Escape, KeyCode.Space,
				KeyCode.Delete, KeyCode.Numlock, KeyCode.CapsLock, KeyCode.ScrollLock, KeyCode.RightShift, KeyCode.LeftShift,
				KeyCode.RightControl, KeyCode.LeftControl, KeyCode.RightAlt, KeyCode.LeftAlt, KeyCode.RightCommand,
				KeyCode.LeftCommand, KeyCode.AltGr, KeyCode.Help, KeyCode.Print, KeyCode.SysReq, KeyCode.Break, KeyCode.Menu,
				KeyCode.Exclaim, KeyCode.DoubleQuote, KeyCode.Hash, KeyCode.Dollar, KeyCode.Ampersand, KeyCode.Quote,
				KeyCode.LeftParen, KeyCode.RightParen, KeyCode.Asterisk, KeyCode.Plus, KeyCode.Comma, KeyCode.Minus,
				KeyCode.Period, KeyCode.Slash, KeyCode.Colon, KeyCode.Semicolon, KeyCode.Less, KeyCode.Equals, KeyCode.Greater,
				KeyCode.Question, KeyCode.At, KeyCode.LeftBracket, KeyCode.Backslash, KeyCode.RightBracket, KeyCode.Caret,
				KeyCode.Underscore, KeyCode.BackQuote };
			for (int i = 0; i < asNames.Length; i++)
			{
				oNames[asNames[i]] = aeKeys[i];
			}
			return oNames;
		}
		#endregion

		#region Axes, mouse, touches, joysticks
		/// <summary>The value the host set for that axis name (0 if none).</summary>
		public static float GetAxis(string axisName)
		{
			float fValue;
			return s_oAxes.TryGetValue(axisName, out fValue) ? fValue : 0f;
		}

		public static float GetAxisRaw(string axisName)
		{
			return GetAxis(axisName);
		}

		public static Vector3 mousePosition
		{
			get { return s_v3MousePosition; }
		}

		public static bool GetMouseButton(int button)
		{
			return GetKey(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetKeyDown(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return GetKeyUp(KeyCode.Mouse0 + button);
		}

		public static int touchCount
		{
			get { return s_aoTouches.Length; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])s_aoTouches.Clone(); }
		}

		public static Touch GetTouch(int index)
		{
			return s_aoTouches[index];
		}

		public static string[] GetJoystickNames()
		{
			return (string[])s_asJoystickNames.Clone();
		}
		#endregion
	}
}
