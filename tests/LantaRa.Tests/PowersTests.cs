// The god-state powers in the start's level scene: cursor, sun, moon, rain, rift and earth rotation.
using LantaRa;
using LantaRa.InputSystem;
using LantaRa.Start;
using TBR;
using UnityEngine;
using Xunit;

namespace LantaRa.Tests
{
	public class PowersTests : GameTest
	{
		#region Helpers
		/// <summary>
		/// Level_01 after its first play (no cinematic), mouse and touch input, the powers owned (the tramp walks to their
		/// masks and back to the start); then the god state.
		/// </summary>
		private void StartInGodState(params EPower[] aeOwned)
		{
			StartInGodState(InputType.TOUCH, aeOwned);
		}

		/// <summary>
		/// The same with that input type saved; for the pad's, a pad is plugged in at launch.
		/// </summary>
		private void StartInGodState(InputType eInputType, params EPower[] aeOwned)
		{
			SaveLoad.SetInt("FirstPlayCinematic", 1);
			SaveLoad.SetInt(TrampPlayerInput.TouchInputTypeKey, (int)eInputType);
			if (eInputType == InputType.JOYSTICK)
			{
				EngineHost.SetJoystickNames("Xbox One Controller");
			}
			LoadScene("Level_01");
			Run(1f);
			foreach (EPower ePower in aeOwned)
			{
				WalkTo(Named("Mask_" + ePower).transform.position.x + 0.5f);
			}
			if (aeOwned.Length > 0)
			{
				WalkTo(0f);
				Run(2f);
			}
			ToggleMask();
		}

		/// <summary>
		/// A press on the tramp puts the mask on, or takes it off; then the change has come.
		/// </summary>
		private void ToggleMask()
		{
			Press(Find<FSMTrampController>().transform.position);
			Release();
			Run(1.2f);
		}

		private static GameObject Named(string sName)
		{
			return GameObject.Find(sName);
		}

		private static Vector3 OnScreen(Vector3 v3World)
		{
			return Camera.main.WorldToScreenPoint(v3World);
		}

		/// <summary>
		/// The mouse's left button goes down over the world point (one frame).
		/// </summary>
		private static void Press(Vector3 v3World)
		{
			EngineHost.SetMousePosition(OnScreen(v3World));
			EngineHost.HoldKey(KeyCode.Mouse0);
			EngineHost.Step(Program.mk_fStep);
		}

		/// <summary>
		/// The mouse moves evenly to the world point in the first half of that time, then rests there.
		/// </summary>
		private void DragTo(Vector3 v3World, float fSeconds)
		{
			Vector3 v3From = Input.mousePosition;
			int iFrames = Mathf.Max(1, (int)(fSeconds / 2f / Program.mk_fStep));
			for (int i = 1; i <= iFrames; i++)
			{
				EngineHost.SetMousePosition(Vector3.Lerp(v3From, OnScreen(v3World), i / (float)iFrames));
				EngineHost.Step(Program.mk_fStep);
			}
			Run(fSeconds - iFrames * Program.mk_fStep);
		}

		private static void Release()
		{
			EngineHost.ReleaseKey(KeyCode.Mouse0);
			EngineHost.Step(Program.mk_fStep);
		}

		/// <summary>
		/// The pad's left stick pushed right and let go, again, until the pad's selection is the object of that name.
		/// </summary>
		private void PadStepOnto(string sName)
		{
			JoystickNavigation oNavigation = Find<JoystickNavigation>();
			for (int i = 0; i < 10; i++)
			{
				if (oNavigation.GetCurrentWorldSelectable() != null && oNavigation.GetCurrentWorldSelectable().name == sName)
				{
					return;
				}
				EngineHost.SetAxis("joystick 1 analog 0", 1f);
				Run(0.1f);
				EngineHost.SetAxis("joystick 1 analog 0", 0f);
				Run(0.1f);
			}
			throw new Xunit.Sdk.XunitException("the pad never selects " + sName);
		}

		/// <summary>
		/// With the pad's button held, the left stick pushed right for that long; the button stays held.
		/// </summary>
		private void PadHoldAndPushRight(float fSeconds)
		{
			EngineHost.HoldKey("joystick 1 button 0");
			EngineHost.SetAxis("joystick 1 analog 0", 1f);
			Run(fSeconds);
			EngineHost.SetAxis("joystick 1 analog 0", 0f);
		}

		private void NoErrors()
		{
			Assert.True(m_asErrors.Count == 0, string.Join("\n", m_asErrors));
		}

		private static string CursorName()
		{
			return EngineHost.CursorTexture != null ? EngineHost.CursorTexture.name : null;
		}

		private static Touch Finger(int iID, Vector3 v3World, TouchPhase ePhase)
		{
			Touch oTouch = new Touch();
			oTouch.fingerId = iID;
			oTouch.position = OnScreen(v3World);
			oTouch.phase = ePhase;
			return oTouch;
		}
		#endregion

		#region Tests
		/// <summary>
		/// Hovering the shown sun gives the over cursor; the hidden moon and an unowned rift ignore the hover; the sun's
		/// rotate mode shows the target cursor; leaving god mode the default, which a button turned off under the
		/// pointer keeps; the next mask taken leaves rotate mode off.
		/// </summary>
		[Fact]
		public void HoverOnTheSunShowsItsCursorAndRotateModeTheTarget()
		{
			StartInGodState(EPower.CELESTIAL);
			Sun oSun = Find<Sun>();

			EngineHost.SetMousePosition(OnScreen(Named("Moon").transform.position));
			Run(0.25f);
			EngineHost.SetMousePosition(OnScreen(Named("Rift1").transform.position));
			Run(0.25f);
			Assert.NotEqual("cursor_over", CursorName());

			EngineHost.SetMousePosition(OnScreen(oSun.transform.position));
			Run(0.25f);
			Assert.Equal("cursor_over", CursorName());

			EngineHost.SetMousePosition(Vector3.zero);
			Run(0.05f);
			Assert.True(Click("SunRotate"));
			Assert.Equal("cursor_target", CursorName());

			ToggleMask();
			Assert.Equal("cursor_default", CursorName());

			// A button turned off under the pointer (the options' gamepad button as the pad is pulled out) gives the
			// default cursor back as the pointer leaves it; the next mask taken turns input off and on: rotate mode stays
			// off, and no over cursor comes back.
			EngineHost.SetJoystickNames("Xbox One Controller");
			Run(0.1f);
			Click("PauseButton");
			Click("PauseOptionsButton");
			EngineHost.SetMousePosition(Named("OptionsGamepadButton").transform.position);
			Run(0.1f);
			EngineHost.SetJoystickNames();
			Run(0.1f);
			EngineHost.SetMousePosition(Vector3.zero);
			Run(0.1f);
			Click("OptionsBackButton");
			Click("ResumeButton");
			WalkTo(Named("Mask_" + EPower.RIFT).transform.position.x + 0.5f);
			Assert.False(oSun.SunCanRotate);
			Assert.Equal("cursor_default", CursorName());
			NoErrors();
		}

		/// <summary>
		/// The selected sun follows the pointer right and is dropped when the pointer leaves its band; in rotate
		/// mode it aims at the pointer below it, and a press shoots the ray: off the mirror onto the stone.
		/// </summary>
		[Fact]
		public void TheSunIsDraggedAimedAndItsRayBouncesOffTheMirrorOntoTheStone()
		{
			StartInGodState(EPower.CELESTIAL);
			Sun oSun = Find<Sun>();
			SunRay oRay = Find<SunRay>();

			Assert.True(Click("SunRotate"));
			DragTo(new Vector3(-3f, 0f, 0f), 0.1f);
			Press(new Vector3(-3f, 0f, 0f));
			Run(0.1f);
			Assert.True(oSun.IsSunRayActive);
			Assert.True(oRay.IsObjectHitBySun(Named("SunMirror")));
			Assert.True(oRay.IsObjectHitBySun(Named("SunStone")));
			Release();
			Assert.False(oSun.IsSunRayActive);

			DragTo(new Vector3(-1f, 0f, 0f), 0.1f);
			Assert.True(oSun.transform.localEulerAngles.z > 0f && oSun.transform.localEulerAngles.z < 60f);
			Assert.True(Click("SunRotate"));
			Assert.False(oSun.SunCanRotate);

			Vector3 v3Start = oSun.transform.position;
			Press(v3Start);
			DragTo(v3Start + new Vector3(2f, 0f, 0f), 0.5f);
			Assert.True(oSun.Selected);
			Assert.InRange(oSun.transform.position.x - v3Start.x, 1.9f, 2.1f);
			DragTo(v3Start + new Vector3(2f, 5f, 0f), 0.1f);
			Assert.False(oSun.Selected);
			Release();
			NoErrors();
		}

		/// <summary>
		/// With a pad, Action1 on the sun holds the pad's pointer there and the left stick drags the sun right; on the
		/// HUD's rotate button it turns rotate mode on: the cursor target shows, the stick pushes it around and the
		/// selection onto it, and the sun aims at it as it moves; Action1 then shoots the ray. Behind the cover the sun stays
		/// in the navigation, unless rotate mode is on.
		/// </summary>
		[Fact]
		public void WithAPadTheSunIsDraggedAndAimsAtTheTargetTheLeftStickMoves()
		{
			StartInGodState(InputType.JOYSTICK, EPower.CELESTIAL);
			Sun oSun = Find<Sun>();
			Transform trTarget = Named("SunTarget").transform;
			float fStart = oSun.transform.position.x;
			PadStepOnto("Sun");
			PadHoldAndPushRight(0.5f);
			Assert.True(oSun.Selected);
			Assert.InRange(oSun.transform.position.x - fStart, 1f, 6f);
			EngineHost.ReleaseKey("joystick 1 button 0");
			Run(0.1f);
			Assert.False(oSun.Selected);

			PadStepOnto("SunRotate");
			EngineHost.PressKey("joystick 1 button 0");
			Run(0.1f);
			Assert.True(oSun.SunCanRotate);
			Assert.Equal("cursor_target", CursorName());
			PadStepOnto("SunTarget");
			EngineHost.SetAxis("joystick 1 analog 1", -1f);
			Run(0.3f);
			EngineHost.SetAxis("joystick 1 analog 1", 0f);
			Run(0.1f);
			Assert.True(trTarget.position.y < -0.5f);
			Assert.True(Vector3.Angle(-oSun.transform.up, trTarget.position - oSun.transform.position) < 1f);
			EngineHost.HoldKey("joystick 1 button 0");
			Run(0.1f);
			Assert.True(oSun.IsSunRayActive);
			EngineHost.ReleaseKey("joystick 1 button 0");

			// Rotate mode off, the sun dragged behind the cover stays in the pad's navigation; rotate mode on, it leaves it.
			Renderer oHighlight = Named("SunSelection").GetComponent<Renderer>();
			PadStepOnto("SunRotate");
			EngineHost.PressKey("joystick 1 button 0");
			Run(0.1f);
			Press(oSun.transform.position);
			DragTo(Named("SunCover").transform.position, 0.5f);
			Release();
			Assert.InRange(oSun.transform.position.x - Named("SunCover").transform.position.x, -0.1f, 0.1f);
			Assert.True(oHighlight.enabled);
			EngineHost.PressKey("joystick 1 button 0");
			Run(0.1f);
			Assert.True(oSun.SunCanRotate);
			Assert.False(oHighlight.enabled);
			NoErrors();
		}

		/// <summary>
		/// A chain of seven mirrors fills the hit list with the first hit and six bounces.
		/// </summary>
		[Fact]
		public void ARayBouncingOffSevenMirrorsKeepsEveryHit()
		{
			StartInGodState(EPower.CELESTIAL);
			GameObject[] aoMirrors = new GameObject[7];
			EngineHost.Build(delegate
			{
				// Down from the sun, then right and down in turn: each mirror sends the ray on to the next.
				Vector3 v3Hit = new Vector3(-3f, 3f, 0f);
				for (int i = 0; i < aoMirrors.Length; i++)
				{
					bool bDown = i % 2 == 0;
					aoMirrors[i] = new GameObject("ChainMirror" + i);
					aoMirrors[i].layer = LevelScene.mk_iRayLayer;
					aoMirrors[i].transform.position = v3Hit + (bDown ? new Vector3(0f, -1.5f, 0f) : new Vector3(1.5f, 0f, 0f));
					aoMirrors[i].AddComponent<BoxCollider>();
					GameObject oReflection = new GameObject("Reflection");
					oReflection.transform.rotation = Quaternion.Euler(0f, 0f, bDown ? 90f : 0f);
					EngineHost.SetField(aoMirrors[i].AddComponent<SunReflectionSurface>(), "m_trReflection", oReflection.transform);
					v3Hit = aoMirrors[i].transform.position + (bDown ? new Vector3(0f, 0.5f, 0f) : new Vector3(-0.5f, 0f, 0f));
				}
			});
			Assert.True(Click("SunRotate"));
			Press(new Vector3(-3f, -3f, 0f));
			Run(0.1f);

			foreach (GameObject oMirror in aoMirrors)
			{
				Assert.True(Find<SunRay>().IsObjectHitBySun(oMirror));
				Assert.True(oMirror.GetComponent<Collider>().enabled);
			}
			NoErrors();
		}

		/// <summary>
		/// In god mode the platform shows its phase effects; the pad's press on the sun/moon switch shows the moon, which
		/// joins the pad's navigation (highlighted), and the activation effect goes to its phase's effect, and follows the
		/// phase as the pad presses the moon; after god mode the effects hide and the daylight stays off while the moon
		/// shows.
		/// </summary>
		[Fact]
		public void TheMoonPlatformFollowsTheMoonsPhaseInGodMode()
		{
			StartInGodState(InputType.JOYSTICK, EPower.CELESTIAL);
			Moon oMoon = Find<Moon>();
			Transform trPlatform = Find<SFX_MoonPlatform>().transform;
			Transform trActivation = trPlatform.Find("MoonActivationFX");
			Assert.True(trPlatform.Find("NewMoonFX").gameObject.activeSelf);
			Assert.True(trPlatform.Find("FullMoonArrowFX").gameObject.activeSelf);

			PadStepOnto("SunMoonSwitch");
			EngineHost.PressKey("joystick 1 button 0");
			Run(0.1f);
			Assert.True(Named("MoonSelection").GetComponent<Renderer>().enabled);
			Assert.Equal(trPlatform.Find("NewMoonFX").position, trActivation.position);
			// Two presses on the moon take it to its full phase.
			PadStepOnto("Moon");
			for (int i = 0; i < 2; i++)
			{
				EngineHost.PressKey("joystick 1 button 0");
				Run(0.1f);
			}
			Assert.Equal(Moon.eMoonPhase.FULL, oMoon.CurrentPhase);
			Assert.Equal(trPlatform.Find("FullMoonFX").position, trActivation.position);
			Assert.True(trActivation.gameObject.activeSelf);

			ToggleMask();
			Assert.False(trPlatform.Find("FullMoonFX").gameObject.activeSelf);
			Assert.False(trActivation.gameObject.activeSelf);
			Assert.False(Named("Daylight").GetComponent<Renderer>().enabled);
			NoErrors();
		}

		/// <summary>
		/// With a pad, the left stick steps the selection onto the first cloud, Action1 takes it and, held, the stick
		/// drags it right; let go, the cloud is dropped where it stopped.
		/// </summary>
		[Fact]
		public void APadTakesACloudAndTheLeftStickDragsIt()
		{
			StartInGodState(InputType.JOYSTICK, EPower.RAIN);
			Cloud oCloud = Named("Cloud1").GetComponent<Cloud>();
			float fStart = oCloud.transform.position.x;
			PadStepOnto("Cloud1");
			PadHoldAndPushRight(1f);
			Assert.NotEqual(-1, Find<RainPower>().GetIDFromCloud(oCloud));
			Assert.InRange(oCloud.transform.position.x - fStart, 2f, 10f);
			EngineHost.ReleaseKey("joystick 1 button 0");
			Run(0.1f);
			Assert.Equal(-1, Find<RainPower>().GetIDFromCloud(oCloud));
			Assert.InRange(oCloud.transform.position.x - fStart, 2f, 10f);
			NoErrors();
		}

		/// <summary>
		/// Two fingers grab the two clouds and drag each over the mill; the mill turns and the sluice lets water
		/// from the higher right pool into the left one; released, the clouds go back after the reset delay and the
		/// mill stops; a cloud dropped by the sun's rotate mode goes back at once.
		/// </summary>
		[Fact]
		public void TwoFingersDragTheCloudsOverTheMillAndTheSluiceMovesWater()
		{
			StartInGodState(EPower.RAIN);
			Transform trCloud1 = Named("Cloud1").transform;
			Transform trCloud2 = Named("Cloud2").transform;
			Vector3 v3Start1 = trCloud1.position;
			EngineHost.SetField(Find<RainPower>(), "m_fResetPosCloudTime", 1f);
			Vector3 v3Target1 = new Vector3(6.5f, 4f, 0f);
			Vector3 v3Target2 = new Vector3(7.5f, 4f, 0f);

			// The mouse follows the first finger, as on a touch screen.
			EngineHost.SetMousePosition(OnScreen(trCloud1.position));
			EngineHost.SetTouches(Finger(0, trCloud1.position, TouchPhase.Began), Finger(1, trCloud2.position, TouchPhase.Began));
			EngineHost.Step(Program.mk_fStep);
			EngineHost.SetMousePosition(OnScreen(v3Target1));
			EngineHost.SetTouches(Finger(0, v3Target1, TouchPhase.Moved), Finger(1, v3Target2, TouchPhase.Moved));
			Run(1.5f);
			Assert.True(Vector3.Distance(v3Target1, trCloud1.position) < 0.1f);
			Assert.True(Vector3.Distance(v3Target2, trCloud2.position) < 0.1f);

			float fLeft = Named("LeftPool").transform.position.y;
			float fRight = Named("RightPool").transform.position.y;
			Run(1f);
			Assert.Equal(1f, Find<RainMillMove>().MoveRatio);
			Assert.True(Named("LeftPool").transform.position.y > fLeft);
			Assert.True(Named("RightPool").transform.position.y < fRight);

			EngineHost.SetTouches(Finger(0, v3Target1, TouchPhase.Ended), Finger(1, v3Target2, TouchPhase.Ended));
			EngineHost.Step(Program.mk_fStep);
			EngineHost.SetTouches();
			Run(1.2f);
			Assert.Equal(v3Start1, trCloud1.position);
			Assert.Equal(0f, Find<RainMillMove>().MoveRatio);

			// The sun's rotate mode drops the first finger's cloud, which goes back at once.
			EngineHost.SetMousePosition(OnScreen(v3Start1));
			EngineHost.SetTouches(Finger(0, v3Start1, TouchPhase.Began));
			EngineHost.Step(Program.mk_fStep);
			EngineHost.SetMousePosition(OnScreen(v3Target1));
			EngineHost.SetTouches(Finger(0, v3Target1, TouchPhase.Moved));
			Run(0.5f);
			Assert.True(Click("SunRotate"));
			Run(0.1f);
			Assert.Equal(v3Start1, trCloud1.position);
			NoErrors();
		}

		/// <summary>
		/// The harmless mistake: without the rain power owned, a press on a cloud in god state grabs nothing.
		/// </summary>
		[Fact]
		public void ACloudIsNotGrabbedBeforeTheRainPowerIsOwned()
		{
			StartInGodState();
			Transform trCloud = Named("Cloud1").transform;
			Vector3 v3Start = trCloud.position;

			Press(v3Start);
			DragTo(v3Start + new Vector3(3f, 0f, 0f), 0.5f);
			Release();

			Assert.False(Find<RainPower>().Available);
			Assert.Equal(v3Start, trCloud.position);
			NoErrors();
		}

		/// <summary>
		/// A slab dragged right stops where it meets the wall; a respawn puts it back, unless the level's spawn
		/// point fired (then it stays).
		/// </summary>
		[Fact]
		public void ASlabIsDraggedToTheWallAndRestoredOnRespawn()
		{
			SaveLoad.SetString(Savenames.LastSpawnPointOnLevel + "Level_01", "MapSpawnPoint_Level_01");
			StartInGodState(EPower.RIFT);
			Transform trRift1 = Named("Rift1").transform;
			Vector3 v3Start = trRift1.position;

			// A slow drag rumbles for as long as the slab moves, past the rumble clip's second.
			Press(v3Start);
			for (int i = 1; i <= 7; i++)
			{
				DragTo(v3Start + new Vector3(0.15f * i, 0f, 0f), 0.3f);
			}
			Assert.True(DarkTonic.MasterAudio.MasterAudio.GetGroupInfo("sfx_powers_earthquake_rift_small").Sources[0].Source.isPlaying);
			DragTo(v3Start + new Vector3(3f, 0f, 0f), 1f);
			Release();
			Assert.InRange(trRift1.position.x, -0.7f, -0.4f);

			Find<RespawnManager>().Respawn();
			Run(3f);
			Assert.Equal(v3Start, trRift1.position);

			Find<MaskManager>().StartGodMode();
			Run(0.1f);
			Press(v3Start);
			DragTo(v3Start + new Vector3(1f, 0f, 0f), 0.5f);
			Release();
			SaveLoad.SetInt("Level_01_MapSpawnPoint_Level_01_BasedOnSpawnPoint", 1);
			Find<RespawnManager>().Respawn();
			Run(3f);
			Assert.NotEqual(v3Start, trRift1.position);
			NoErrors();
		}

		/// <summary>
		/// In god state the slabs in the camera's view join the pad's navigation with their highlight; with the mouse
		/// cursor shown none of them is the cursor's slab, so a press takes the slab under it; the low one's tooltip
		/// stays on screen.
		/// </summary>
		[Fact]
		public void SlabsInViewJoinThePadNavigation()
		{
			StartInGodState(EPower.RIFT);
			Assert.True(Named("Rift1Selection").GetComponent<Renderer>().enabled);
			Assert.True(Named("Rift2Selection").GetComponent<Renderer>().enabled);

			// Hovered at its foot, near the screen's bottom, the slab's tooltip stands whole on the screen.
			EngineHost.SetMousePosition(OnScreen(Named("Rift2").GetComponent<Collider>().bounds.min) + new Vector3(20f, 3f, 0f));
			Run(0.3f);
			RectTransform oToolTip = ToolTip.Instance.GetComponent<RectTransform>();
			Assert.True(Named("ToolTipImage").GetComponent<UnityEngine.UI.Image>().enabled);
			Assert.True(oToolTip.position.y + oToolTip.rect.yMin * Screen.height / oToolTip.GetComponentInParent<UnityEngine.UI.CanvasScaler>().referenceResolution.y >= 0f);
			Press(Named("Rift2").transform.position);
			Assert.True(Named("Rift2").GetComponent<Rift>().IsSelected);
			Assert.False(Named("Rift1").GetComponent<Rift>().IsSelected);
			NoErrors();
		}

		/// <summary>
		/// The slab and the breaking rift lie on screen; dragged up, the slab breaks the rift, whose rock falls onto the
		/// shatter rock below: its sound and dust play and the climbing hold shows; going back to a spawn point stops
		/// the sound and dust.
		/// </summary>
		[Fact]
		public void TheBreakingRiftsRockFallsOntoTheShatterRockAndRaisesDust()
		{
			StartInGodState(EPower.RIFT);
			Transform trRift2 = Named("Rift2").transform;
			foreach (string sName in new[] { "Rift2", "BreakTrigger", "FallingRock", "ShatterRock" })
			{
				Vector3 v3View = Camera.main.WorldToViewportPoint(Named(sName).transform.position);
				Assert.True(v3View.x > 0f && v3View.x < 1f && v3View.y > 0f && v3View.y < 1f, sName);
			}
			Press(trRift2.position);
			DragTo(trRift2.position + new Vector3(0f, 3f, 0f), 0.5f);
			Release();
			Run(1f);
			Assert.True(Find<SFXManager>().IsPlaying(SFXEnum.DUST_IMPACT, 0));
			Assert.True(DarkTonic.MasterAudio.MasterAudio.GetGroupInfo("sfx_ambience_rockShatter").Sources[0].Source.isPlaying);
			Assert.InRange(Named("FallingRock").transform.position.y, -4f, -3.5f);
			Assert.NotNull(Named("ClimbHold"));
			Find<RespawnManager>().LoadLastSpawnPointOnCurrentLevel();
			Assert.False(Find<SFXManager>().IsPlaying(SFXEnum.DUST_IMPACT, 0));
			Assert.False(DarkTonic.MasterAudio.MasterAudio.GetGroupInfo("sfx_ambience_rockShatter").Sources[0].Source.isPlaying);
			NoErrors();
		}

		/// <summary>
		/// In god state inside the puzzle at the level's start the god HUD offers its reset, which puts back the slab
		/// dragged to the wall, the one dragged up with the rock it dropped (the climbing hold hides again), and the turned
		/// world; the world then turns on from there.
		/// </summary>
		[Fact]
		public void ThePuzzleResetPutsTheSlabsTheRockAndTheWorldBack()
		{
			StartInGodState(EPower.RIFT, EPower.EARTHROTATE);
			Run(0.3f);
			Assert.NotNull(Named("PuzzleResetButton"));
			Transform[] atrParts = { Named("Rift1").transform, Named("Rift2").transform, Named("FallingRock").transform };
			Vector3[] av3Starts = { atrParts[0].position, atrParts[1].position, atrParts[2].position };
			Press(av3Starts[0]);
			DragTo(av3Starts[0] + new Vector3(3f, 0f, 0f), 1f);
			Release();
			Press(av3Starts[1]);
			DragTo(av3Starts[1] + new Vector3(0f, 3f, 0f), 0.5f);
			Release();
			Run(1f);
			EngineHost.HoldKey(KeyCode.LeftArrow);
			Run(1f);
			EngineHost.ReleaseKey(KeyCode.LeftArrow);
			Run(0.2f);
			Assert.InRange(Named("FallingRock").transform.position.y, -4f, -3.5f);
			Assert.NotNull(Named("ClimbHold"));

			Assert.True(Click("PuzzleResetButton"));
			for (int i = 0; i < atrParts.Length; i++)
			{
				Assert.Equal(av3Starts[i], atrParts[i].position);
			}
			Assert.Null(Named("ClimbHold"));
			Assert.Equal(0f, Named("World").transform.localEulerAngles.z);
			EngineHost.HoldKey(KeyCode.LeftArrow);
			Run(0.5f);
			EngineHost.ReleaseKey(KeyCode.LeftArrow);
			Assert.InRange(Named("World").transform.localEulerAngles.z, 344f, 346f);
			NoErrors();
		}

		/// <summary>
		/// A pad pulled out in god state pauses the level only once the mask is off; in the human state, at once.
		/// </summary>
		[Fact]
		public void APadPulledOutInGodStatePausesOnceTheMaskIsOff()
		{
			StartInGodState(InputType.JOYSTICK, EPower.CELESTIAL);
			Assert.True(Find<MaskManager>().IsInGodState);
			EngineHost.SetJoystickNames();
			Run(0.5f);
			Assert.Null(Named("PauseMenu"));
			ToggleMask();
			Assert.NotNull(Named("PauseMenu"));

			Click("ResumeButton");
			ChooseTheGamepadInTheOptions();
			Run(0.5f);
			Assert.Null(Named("PauseMenu"));
			EngineHost.SetJoystickNames();
			Run(0.1f);
			Assert.NotNull(Named("PauseMenu"));
			NoErrors();
		}

		/// <summary>
		/// With a pad, Action1 held on a slab drags it with the left stick only once the press has lasted 0.2 s, on the
		/// second press as on the first (and after a press let go sooner), and no further than the wall.
		/// </summary>
		[Fact]
		public void APadPressDragsTheSlabOnlyAfterItsDelayEachTime()
		{
			StartInGodState(InputType.JOYSTICK, EPower.RIFT);
			Transform trRift = Named("Rift1").transform;
			Vector3 v3Start = trRift.position;
			PadStepOnto("Rift1");
			// A press let go before the delay does not spare the next one its wait.
			PadHoldAndPushRight(0.1f);
			EngineHost.ReleaseKey("joystick 1 button 0");
			Run(0.3f);
			for (int i = 0; i < 2; i++)
			{
				float fFrom = trRift.position.x;
				PadHoldAndPushRight(0.15f);
				Assert.Equal(fFrom, trRift.position.x);
				PadHoldAndPushRight(0.3f);
				Assert.True(trRift.position.x > fFrom);
				EngineHost.ReleaseKey("joystick 1 button 0");
				Run(0.1f);
			}
			PadHoldAndPushRight(2f);
			EngineHost.ReleaseKey("joystick 1 button 0");
			Assert.InRange(trRift.position.x, -0.7f, -0.4f);
			NoErrors();
		}

		/// <summary>
		/// The left key held for a second in god state turns the world 30 degrees clockwise; released, it stops.
		/// </summary>
		[Fact]
		public void TheLeftKeyTurnsTheWorld()
		{
			StartInGodState(EPower.EARTHROTATE);
			Transform trWorld = Named("World").transform;

			EngineHost.HoldKey(KeyCode.LeftArrow);
			Run(1f);
			EngineHost.ReleaseKey(KeyCode.LeftArrow);
			Run(0.5f);

			Assert.InRange(trWorld.localEulerAngles.z, 329f, 331f);
			Assert.False(Find<EarthRotatePower>().IsEarthRotatePowerWorking());
			NoErrors();
		}

		/// <summary>
		/// A second finger landing turns nothing, even when the first moved before; then the
		/// twist of the two fingers turns the world.
		/// </summary>
		[Fact]
		public void ATwoFingerTwistTurnsTheWorldFromWhereTheSecondFingerLands()
		{
			StartInGodState(EPower.EARTHROTATE);
			Transform trWorld = Named("World").transform;
			Vector3 v3Center = new Vector3(0f, 1f, 0f);

			EngineHost.SetTouches(Finger(0, v3Center + new Vector3(-2f, 0f, 0f), TouchPhase.Began));
			EngineHost.Step(Program.mk_fStep);
			EngineHost.SetTouches(Finger(0, v3Center + new Vector3(-2f, 1f, 0f), TouchPhase.Moved));
			EngineHost.Step(Program.mk_fStep);
			EngineHost.SetTouches(Finger(0, v3Center + new Vector3(-2f, 1f, 0f), TouchPhase.Stationary), Finger(1, v3Center + new Vector3(2f, 0f, 0f), TouchPhase.Began));
			Run(0.1f);
			Assert.Equal(0f, trWorld.localEulerAngles.z);

			EngineHost.SetTouches(Finger(0, v3Center + new Vector3(-2f, 1f, 0f), TouchPhase.Stationary), Finger(1, v3Center + new Vector3(0f, 3f, 0f), TouchPhase.Moved));
			Run(0.1f);
			Assert.NotEqual(0f, trWorld.localEulerAngles.z);
			Assert.True(Find<EarthRotatePower>().IsEarthRotatePowerWorking());
			NoErrors();
		}
		#endregion
	}
}
