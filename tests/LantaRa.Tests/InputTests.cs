// The input system through the start's scenes, and harmless mistakes.
using System.Collections.Generic;
using System.Reflection;
using LantaRa.InputSystem;
using LantaRa.Start;
using TBR;
using UnityEngine;
using Xunit;

namespace LantaRa.Tests
{
	public class InputTests : GameTest
	{
		#region Helpers
		private const float mk_fFrame = Program.mk_fStep;
		private readonly List<string> m_asCalls = new List<string>();

		/// <summary>
		/// The scene loaded as a player who chose mouse and keyboard (cursor shown) and saw the first cinematic, with
		/// input on in that state.
		/// </summary>
		private InputManager LoadInput(string sScene, eInputState eState)
		{
			LantaRa.SaveLoad.SetInt(TrampPlayerInput.TouchInputTypeKey, (int)InputType.TOUCH);
			LantaRa.SaveLoad.SetInt("FirstPlayCinematic", 1);
			LoadScene(sScene);
			InputManager oInput = Find<InputManager>();
			oInput.ActivateInput();
			oInput.SetInputState(eState);
			EngineHost.Step(mk_fFrame);
			return oInput;
		}

		/// <summary>
		/// A handler that notes "TYPE COMMAND controller (x, y)".
		/// </summary>
		private InputEventHandler Note(InputManager oInput, eInputType eType, eInputCommand eCommand)
		{
			return delegate (Vector3 v3Point, int iID)
			{
				m_asCalls.Add(eType + " " + eCommand + " " + oInput.GetCurrentInputControllerProcessed() + " " + v3Point.x.ToString("0.#") + "," + v3Point.y.ToString("0.#"));
			};
		}

		private void Listen(InputManager oInput, eInputState eState, eInputType eType, eInputCommand eCommand)
		{
			oInput.InputDispatcher.RegisterTo(eState, eType, eCommand, Note(oInput, eType, eCommand));
		}

		private static void Frame()
		{
			EngineHost.Step(mk_fFrame);
		}

		private static Touch Finger(int iID, float fX, float fY, TouchPhase ePhase)
		{
			Touch oTouch = new Touch();
			oTouch.fingerId = iID;
			oTouch.position = new Vector2(fX, fY);
			oTouch.phase = ePhase;
			return oTouch;
		}
		#endregion

		#region Tests
		/// <summary>
		/// A state change applies at the next frame (handlers of the new state only, OnStateChanged raised); input
		/// off stops everything, on brings it back.
		/// </summary>
		[Fact]
		public void StateChangesNextFrame_InputOffAndOn()
		{
			InputManager oInput = LoadInput(Savenames.MainMenu, eInputState.HUMANSTATE);
			Listen(oInput, eInputState.HUMANSTATE, eInputType.DOWN, eInputCommand.JUMP);
			Listen(oInput, eInputState.GODSTATE, eInputType.DOWN, eInputCommand.LEFT);
			int iChanged = 0;
			oInput.OnStateChanged += delegate { iChanged++; };

			oInput.SetInputState(eInputState.GODSTATE);
			Assert.Equal(eInputState.HUMANSTATE, oInput.InputState);
			Frame();
			Assert.Equal(eInputState.GODSTATE, oInput.InputState);
			Assert.Equal(1, iChanged);
			EngineHost.PressKey(KeyCode.Space);
			EngineHost.PressKey(KeyCode.A);
			Frame();
			Assert.Equal(new[] { "DOWN LEFT KEYBOARD 0,0" }, m_asCalls);

			oInput.DeactivateInput();
			EngineHost.PressKey(KeyCode.A);
			Frame();
			Frame();
			Assert.False(oInput.IsInputActive);
			Assert.Single(m_asCalls);
			oInput.ActivateInput();
			EngineHost.PressKey(KeyCode.A);
			Frame();
			Assert.Equal(2, m_asCalls.Count);
		}
		/// <summary>
		/// A short click is a tap (TAPUP UP); a fast drag released is a flick (STICK UP with its direction), not a tap.
		/// </summary>
		[Fact]
		public void TapAndFlick()
		{
			InputManager oInput = LoadInput(Savenames.MainMenu, eInputState.HUMANSTATE);
			Listen(oInput, eInputState.HUMANSTATE, eInputType.TAPUP, eInputCommand.UP);
			Listen(oInput, eInputState.HUMANSTATE, eInputType.STICK, eInputCommand.UP);

			EngineHost.SetMousePosition(new Vector3(500f, 500f, 0f));
			EngineHost.PressKey(KeyCode.Mouse0);
			Frame();
			Frame();
			Assert.Equal(new[] { "TAPUP UP MOUSE 500,500" }, m_asCalls);

			EngineHost.HoldKey(KeyCode.Mouse0);
			Frame();
			EngineHost.SetMousePosition(new Vector3(900f, 500f, 0f));
			Frame();
			EngineHost.ReleaseKey(KeyCode.Mouse0);
			Frame();
			Assert.Equal(new[] { "TAPUP UP MOUSE 500,500", "STICK UP MOUSE 1,0" }, m_asCalls);
		}

		/// <summary>
		/// A held key gives DOWN once and UP at release, with the keyboard as the processed controller; Space is
		/// JUMP; while the cursor is hidden (pad play) keys are not processed.
		/// </summary>
		[Fact]
		public void KeyboardDownUpWhileCursorShows()
		{
			InputManager oInput = LoadInput(Savenames.MainMenu, eInputState.HUMANSTATE);
			Listen(oInput, eInputState.HUMANSTATE, eInputType.DOWN, eInputCommand.LEFT);
			Listen(oInput, eInputState.HUMANSTATE, eInputType.UP, eInputCommand.LEFT);
			Listen(oInput, eInputState.HUMANSTATE, eInputType.DOWN, eInputCommand.JUMP);

			EngineHost.HoldKey("a");
			Run(0.1f);
			EngineHost.ReleaseKey("a");
			EngineHost.PressKey("space");
			Frame();
			Assert.Equal(new[] { "DOWN LEFT KEYBOARD 0,0", "UP LEFT KEYBOARD 0,0", "DOWN JUMP KEYBOARD 0,0" }, m_asCalls);

			ChooseTheGamepadInTheOptions();
			EngineHost.PressKey("left");
			Frame();
			Frame();
			Assert.Equal(3, m_asCalls.Count);
		}

		/// <summary>
		/// A known pad in the joystick names is attached and reported; its Action1 button is JUMP, its left stick
		/// STICK LEFT_STICK (inverted Y flips it); removing it reports no pad.
		/// </summary>
		[Fact]
		public void GamepadAttachedButtonsStickInvertRemoved()
		{
			InputManager oInput = LoadInput(Savenames.MainMenu, eInputState.HUMANSTATE);
			JoystickInputController oJoystick = Find<JoystickInputController>();
			List<string> asDevices = new List<string>();
			oJoystick.OnJoystickChanged += delegate (InControl.UnityInputDevice oDevice, bool bUnknown) { asDevices.Add(oDevice != null ? oDevice.Name : "none"); };
			Listen(oInput, eInputState.HUMANSTATE, eInputType.DOWN, eInputCommand.JUMP);
			Listen(oInput, eInputState.HUMANSTATE, eInputType.STICK, eInputCommand.LEFT_STICK);
			ChooseTheGamepadInTheOptions();
			EngineHost.PressKey("joystick 1 button 0");
			EngineHost.SetAxis("joystick 1 analog 1", 1f);
			Frame();
			oJoystick.InvertYAxis();
			Frame();
			EngineHost.SetJoystickNames();
			Frame();
			Assert.Equal(new[] { "Xbox One Controller", "none" }, asDevices);
			Assert.Equal(new[] { "STICK LEFT_STICK JOYSTICK 0,1", "DOWN JUMP JOYSTICK 0,0", "STICK LEFT_STICK JOYSTICK 0,-1" }, m_asCalls);
		}

		/// <summary>
		/// The stick's direction comes from the arrows, then (once they are let go) the touch that began first on the
		/// left half as a virtual stick; a pad's left stick, the preferred source, wins over both. An arrow held while the
		/// pause menu opens and closes leaves no direction when let go.
		/// </summary>
		[Fact]
		public void StickFromArrowsTouchAndPreferredPad()
		{
			InputManager oInput = LoadInput("Level_01", eInputState.HUMANSTATE);
			StickManager oSticks = Find<StickManager>();
			Vector3 v3Direction = Vector3.zero;
			oSticks.OnStick += delegate (Vector3 v3Center, int iID, Vector3 v3Stick) { v3Direction = v3Stick; };

			EngineHost.HoldKey("left");
			Frame();
			Click("PauseButton");
			Click("ResumeButton");
			EngineHost.PressKey("right");
			Frame();
			Frame();
			EngineHost.ReleaseKey("left");
			EngineHost.HoldKey("up");
			Frame();
			Assert.Equal(Vector3.up, v3Direction);
			EngineHost.ReleaseKey("up");

			EngineHost.HoldKey("right");
			Frame();
			Assert.Equal(StickManager.InputPriority.KEYBOARD, oSticks.CurrentInputUsed);
			Assert.Equal(Vector3.right, v3Direction);

			EngineHost.SetTouches(Finger(0, 100f, 100f, TouchPhase.Began));
			Frame();
			EngineHost.SetTouches(Finger(0, 150f, 100f, TouchPhase.Moved));
			EngineHost.ReleaseKey("right");
			Frame();
			Frame();
			Assert.Equal(StickManager.InputPriority.TOUCH, oSticks.CurrentInputUsed);
			Assert.Equal(new Vector3(0.5f, 0f, 0f), v3Direction);
			Assert.True(GameObject.Find("VirtualStick").activeSelf);

			ChooseTheGamepadInTheOptions();
			EngineHost.SetAxis("joystick 1 analog 0", -0.8f);
			Frame();
			Frame();
			Assert.Equal(StickManager.InputPriority.JOYSTICK, oSticks.CurrentInputUsed);
			Assert.Equal(new Vector3(-0.8f, 0f, 0f), v3Direction);
			Assert.Empty(m_asErrors);
		}

		/// <summary>
		/// The stick's direction reaches the tramp controller, and Space then jumps it sideways.
		/// </summary>
		[Fact]
		public void TrampGetsStickAndJump()
		{
			LoadInput("Level_01", eInputState.HUMANSTATE);
			FSMTrampController oTramp = Find<FSMTrampController>();

			EngineHost.HoldKey("right");
			Frame();
			Assert.Equal(Vector3.right, oTramp.CharData.m_v3VSDirection);
			EngineHost.PressKey("space");
			Frame();
			Assert.Equal(oTramp.transform.position + new Vector3(100f, 100f, 0f), oTramp.CharData.m_v3PointToReach);
		}

		/// <summary>
		/// Each finger is a pointer (DOWN DOWN in the god state, UP UP when it is gone) whose start and last
		/// positions the input manager gives.
		/// </summary>
		[Fact]
		public void TouchesArePointers()
		{
			InputManager oInput = LoadInput(Savenames.MainMenu, eInputState.GODSTATE);
			Listen(oInput, eInputState.GODSTATE, eInputType.DOWN, eInputCommand.DOWN);
			Listen(oInput, eInputState.GODSTATE, eInputType.UP, eInputCommand.UP);

			EngineHost.SetTouches(Finger(0, 100f, 200f, TouchPhase.Began), Finger(1, 300f, 200f, TouchPhase.Began));
			Frame();
			EngineHost.SetTouches(Finger(0, 100f, 200f, TouchPhase.Stationary), Finger(1, 300f, 400f, TouchPhase.Moved));
			Frame();
			PointExtraData oData;
			Assert.True(oInput.GetTouchPointExtraData(1, out oData));
			Assert.Equal(new Vector3(300f, 200f, 0f), oData.StartScreenPosition);
			Assert.Equal(new Vector3(300f, 400f, 0f), oData.LastScreenPosition);
			UnityEngine.EventSystems.PointerEventData oPointer;
			Assert.True(oInput.GetPointerEventData(1, out oPointer));
			Assert.Equal(new Vector2(300f, 400f), oPointer.position);

			EngineHost.SetTouches();
			Frame();
			Assert.Equal(new[] { "DOWN DOWN TOUCH 100,200", "DOWN DOWN TOUCH 300,200", "DOWN DOWN MOUSE 100,200", "UP UP TOUCH 100,200", "UP UP TOUCH 300,400",
				"UP UP MOUSE 100,200" }, m_asCalls);
		}

		/// <summary>
		/// The game's test components: Test gets each repeated registration called in the state TestManager
		/// sets (human first, god 6 s later), press after press; TestJoystick's diagnostic runs with a pad.
		/// </summary>
		[Fact]
		public void TestScenesRun()
		{
			LoadScene(TestScene.mk_sName);
			Test oTest = Find<Test>();
			Frame();
			EngineHost.PressKey("down");
			EngineHost.PressKey("up");
			Run(0.1f);
			Assert.Equal(2, Count(oTest, "m_iCount_DownHS"));
			Assert.Equal(2, Count(oTest, "m_iCount_TapUpVARIANT2HS"));
			Assert.Equal(0, Count(oTest, "m_iCount_DownGS"));
			EngineHost.PressKey("down");
			EngineHost.PressKey("up");
			Run(0.1f);
			Assert.Equal(2, Count(oTest, "m_iCount_TapUpVARIANT2HS"));

			Run(6f);
			EngineHost.PressKey("down");
			EngineHost.PressKey("up");
			Run(0.1f);
			Assert.Equal(2, Count(oTest, "m_iCount_DownGS"));
			EngineHost.PressKey("down");
			EngineHost.PressKey("up");
			Run(0.1f);
			Assert.Equal(2, Count(oTest, "m_iCount_TapUpVARIANT2GS"));
			Assert.Contains("TestManager - GODSTATE", m_asLog);

			EngineHost.SetJoystickNames("Xbox One Controller");
			EngineHost.HoldKey("joystick 1 button 3");
			Frame();
			Assert.Contains("Joystick1Button3: True", EngineHost.GuiLabels[0]);
			Assert.Empty(m_asErrors);
		}
		#endregion

		#region Rules
		/// <summary>
		/// Harmless mistakes: a change asked for twice before the next frame is logged (also to the debug file) and
		/// made once, an invalid state is not taken up, and taking off a handler never registered changes nothing.
		/// </summary>
		[Fact]
		public void HarmlessMistakes_StateAskedTwiceInvalidStateUnknownHandler()
		{
			InputManager oInput = LoadInput(Savenames.MainMenu, eInputState.HUMANSTATE);
			Listen(oInput, eInputState.GODSTATE, eInputType.DOWN, eInputCommand.JUMP);
			int iChanged = 0;
			oInput.OnStateChanged += delegate { iChanged++; };
			oInput.SetInputState(eInputState.GODSTATE);
			oInput.SetInputState(eInputState.GODSTATE);
			oInput.SetInputState(eInputState.COUNT);
			oInput.InputDispatcher.DeregisterTo(eInputState.GODSTATE, eInputType.DOWN, eInputCommand.JUMP, delegate { });
			Frame();
			EngineHost.PressKey("space");
			Frame();
			Assert.Equal(eInputState.GODSTATE, oInput.InputState);
			Assert.Equal(1, iChanged);
			Assert.Single(m_asCalls);
			Assert.Contains("InputState already changed", System.IO.File.ReadAllText(System.IO.Path.Combine(m_sDataPath, "DebugLogs.txt")));
		}

		private static int Count(Test oTest, string sField)
		{
			return (int)typeof(Test).GetField(sField, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(oTest);
		}
		#endregion
	}
}
