// Tests of the level flow, the HUD and pause menu, the map and the world state after spawn points in the start's
// level scene.
using System.Collections.Generic;
using System.Reflection;
using LantaRa.InputSystem;
using LantaRa.Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace LantaRa.Tests
{
	/// <summary>
	/// Drives the Level_01 scene on the test host and checks the game's state machine, the HUD and
	/// pause panels, the map, spawn points and the world state kept across a reload. Each test
	/// starts with Level, which sets save keys before loading so the scene opens in the chosen
	/// input mode, with or without the first-play film. Tests then move the tramp by setting its
	/// position and stepping frames so that triggers fire. State reads the current FSM state's name
	/// through reflection, and Shown matches shown panels by name prefix. Assertions cover events,
	/// positions, saved keys and the m_asErrors list.
	/// </summary>
	public class LevelFlowTests : GameTest
	{
		#region Helpers
		/// <summary>
		/// Scene name used for every load here, and the suffix of this level's map button,
		/// MapSpawnPoint_Level_01.
		/// </summary>
		private const string mk_sLevel = "Level_01";

		/// <summary>
		/// Loads the level, past its first play (no first-time cinematic) unless asked, with touch input; a first play's
		/// intro film is skipped with a key.
		/// </summary>
		private void Level(bool bFirstPlay, TBR.InputType eInput = TBR.InputType.TOUCH)
		{
			// Storing FirstPlayCinematic as 1 before the load marks the first play as done. When
			// bFirstPlay is true, the key is left as the save holds it.
			if (!bFirstPlay)
			{
				SaveLoad.SetInt("FirstPlayCinematic", 1);
			}
			// The input type is stored before LoadScene so the level reads it when it loads. With
			// JOYSTICK and no pad named, the level opens straight into Pause, as
			// GamepadInputWithNoGamepadPluggedPauses checks.
			SaveLoad.SetInt(TBR.TrampPlayerInput.TouchInputTypeKey, (int)eInput);
			LoadScene(mk_sLevel);
			// Space skips a first play's intro film. The 0.1 s run that follows lets the scene
			// settle before the test reads any state.
			EngineHost.PressKey(KeyCode.Space);
			Run(0.1f);
		}

		private static string State()
		{
			// m_oCurrentState is a non-public field of FSM, read from the scene's GameManager. If
			// that field is renamed, GetField returns null and every State() call throws.
			FieldInfo oField = typeof(FSM).GetField("m_oCurrentState", BindingFlags.Instance | BindingFlags.NonPublic);
			return ((FSM.FSM_State)oField.GetValue(Find<GameManager>())).m_sStateName;
		}

		private static Transform Tramp
		{
			// Looked up again on each use, so after a reload it gives the new scene's tramp.
			get { return Find<Keeper>().TrampTransform; }
		}

		/// <summary>
		/// Puts the tramp there and runs a few frames, so the triggers it meets fire.
		/// </summary>
		private void MoveTramp(float fX)
		{
			// y and z are reset to 0 on each move. The 0.05 s run gives the physics frames needed
			// for the trigger at x to fire.
			Tramp.position = new Vector3(fX, 0f, 0f);
			Run(0.05f);
		}

		private static bool Shown(string sName)
		{
			// Prefix match, so for example Shown("Map") is also true when MapCanvas is shown.
			return Program.ShownPanels().Exists(delegate (string sPanel) { return sPanel.StartsWith(sName); });
		}

		private static GameObject LevelObject(string sName)
		{
			// Transform.Find also reaches inactive children. The tests need this to check
			// activeSelf on Barrier or Bridge while they are hidden.
			return GameObject.Find("LevelFlow").transform.Find(sName).gameObject;
		}

		private static string Text(string sName)
		{
			// GameObject.Find only sees active objects, so the text object must be shown, or this
			// throws.
			return GameObject.Find(sName).GetComponent<Text>().text;
		}

		/// <summary>
		/// A scene component that writes down the BaseComponent events it gets.
		/// </summary>
		private class Recorder : BaseComponent
		{
			/// <summary>
			/// Events kept in the order they arrive. The whole list is compared in
			/// EveryBaseComponentHearsGodModePauseSpawnPointRespawnAndRestart.
			/// </summary>
			public readonly List<string> m_asEvents = new List<string>();
			protected override void GameStarted() { m_asEvents.Add("started"); }
			protected override void GameRestarted() { m_asEvents.Add("restarted"); }
			/// <summary>
			/// Only Pause and UnPause call the base method before recording. The other overrides
			/// only record.
			/// </summary>
			protected override void Pause() { base.Pause(); m_asEvents.Add("pause"); }
			protected override void UnPause() { base.UnPause(); m_asEvents.Add("unpause"); }
			protected override void GodModeStarted() { m_asEvents.Add("god"); }
			protected override void GodModeFinished() { m_asEvents.Add("human"); }
			protected override void SpawnPointFired() { m_asEvents.Add("spawnpoint"); }
			protected override void RestoreLastSpawnPointState() { m_asEvents.Add("respawn"); }
		}
		#endregion

		#region Tests
		[Fact]
		public void FirstPlayCinematicThenPauseFocusAndResetAndRestart()
		{
			Level(true);
			InputManager oInput = Find<InputManager>();
			// With the first play not skipped, the state is already Play while the film's black
			// bands show and input stays off.
			Assert.Equal("Play", State());
			Assert.False(oInput.IsInputActive);
			Assert.True(Shown("BlackBandsCanvas"));
			// The shader variant collection, a private GameManager field, must already be warmed
			// up during the load.
			Assert.True(((ShaderVariantCollection)typeof(GameManager).GetField("m_oSVCollection",
				BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Find<GameManager>())).isWarmedUp);

			// After 3.5 s the cinematic has ended: input is back on, the first-play key is stored
			// as 1 and the HUD shows.
			Run(3.5f);
			Assert.True(oInput.IsInputActive);
			Assert.Equal(1, SaveLoad.GetInt("FirstPlayCinematic", 0));
			Assert.True(Shown("HumanGUI"));
			Assert.False(Shown("Loading"));

			Assert.True(Click("PauseButton"));
			Assert.Equal("Pause", State());
			Assert.True(Shown("PauseMenu"));
			Assert.True(Click("ResumeButton"));
			Assert.Equal("Play", State());

			// Counted from here on, after the earlier pause and resume. Losing focus and then
			// regaining it must raise OnPause exactly once.
			int iPauses = 0;
			Find<GameManager>().OnPause += delegate { iPauses++; };
			EngineHost.SetApplicationFocus(false);
			EngineHost.SetApplicationFocus(true);
			Assert.Equal(1, iPauses);

			// A fall before any spawn point restarts the level, without the intro seen at its start.
			Tramp.position = new Vector3(-30f, 0f, 0f);
			// 3 s covers the fall and the level's restart.
			Run(3f);
			Assert.Equal("Play", State());
			Assert.False(Shown("IntroImage"));

			// After ResetAndRestart, one engine step and Space, the level is back at a first-play
			// start: black bands shown and input off.
			Find<GameManager>().ResetAndRestart();
			EngineHost.Step(Program.mk_fStep);
			EngineHost.PressKey(KeyCode.Space);
			Run(0.1f);
			Assert.Equal("Play", State());
			Assert.False(oInput.IsInputActive);
			Assert.True(Shown("BlackBandsCanvas"));
			// m_asErrors gathers the errors logged during the test and must stay empty.
			Assert.Empty(m_asErrors);
		}

		[Fact]
		public void EveryBaseComponentHearsGodModePauseSpawnPointRespawnAndRestart()
		{
			Level(false);
			// Added after the load, so it hears nothing of this load's start. Its list begins with
			// the calls below.
			Recorder oRecorder = GameObject.Find("LevelFlow").AddComponent<Recorder>();
			Find<MaskManager>().StartGodMode();
			Find<MaskManager>().FinishGodMode();
			Click("PauseButton");
			Click("ResumeButton");
			// Going to x 10 fires the spawn point there, and going back to 0 leaves the tramp away
			// from it.
			MoveTramp(10f);
			MoveTramp(0f);
			// With a spawn point reached, CheckRestart respawns there: after 1.1 s the tramp
			// stands at x 10.
			Find<GameManager>().CheckRestart();
			Run(1.1f);
			Assert.Equal(10f, Tramp.position.x);
			// Restart raises restarted, then started, and restores the spawn point state once
			// more, so the tramp ends at x 10 again.
			Find<GameManager>().Restart();
			Run(0.1f);
			Assert.Equal(new[] { "god", "human", "pause", "unpause", "spawnpoint", "respawn", "restarted", "started", "respawn" },
				oRecorder.m_asEvents.ToArray());
			Assert.Equal(10f, Tramp.position.x);
		}

		[Fact]
		public void BackToMenuAsksHidesTheHudStopsTheMusicAndFadesBeforeLoading()
		{
			Level(false);
			// The level music fade is a private field of GameManager, read through reflection.
			AudioFade oMusic = (AudioFade)typeof(GameManager).GetField("m_oLevelMusicFade",
				BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Find<GameManager>());
			Assert.True(oMusic.IsPlaying());
			Click("PauseButton");
			Click("BackToMenuButton");
			Assert.True(Shown("AdvicePanel"));
			// Yes hides the HUD, stops the music and shows Loading at once. The active scene stays
			// the level until the load about a second later.
			Click("AdviceYesButton");
			Assert.False(Shown("HumanGUI"));
			Assert.False(oMusic.IsPlaying());
			Assert.True(Shown("Loading"));
			Assert.Equal(mk_sLevel, SceneManager.GetActiveScene().name);
			Run(1f);
			Assert.Equal(Savenames.MainMenu, SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void HudCountersNoGodHudOutsideThePuzzleAndDeath()
		{
			Level(false);
			Assert.True(Shown("HumanGUI"));
			Assert.True(GameObject.Find("HumanGUI_BottomLeft") != null);
			// x 3 holds a collectable, so both counters show one of two. x 5 holds the key, so the
			// key count reads 1.
			MoveTramp(3f);
			Assert.Equal("1/2", Text("CollectableText"));
			Assert.Equal("1/2", Text("TotalCollectableText"));
			MoveTramp(5f);
			Assert.Equal("1", Text("KeyText"));

			// At x 10, outside the puzzle, god mode shows no god HUD. Finishing it brings the
			// human HUD back.
			MoveTramp(10f);
			Find<MaskManager>().StartGodMode();
			Run(0.05f);
			Assert.False(Shown("GodGUI"));
			Find<MaskManager>().FinishGodMode();
			Run(0.05f);
			Assert.True(Shown("HumanGUI"));

			// Dying hides the HUD and turns input off. After 1.5 s in all, both are back.
			WalkIntoThePit();
			Run(0.5f);
			Assert.False(Shown("HumanGUI"));
			Assert.False(Find<InputManager>().IsInputActive);
			Run(1f);
			Assert.True(Shown("HumanGUI"));
			Assert.True(Find<InputManager>().IsInputActive);
		}

		[Fact]
		public void GamepadInputWithNoGamepadPluggedPauses()
		{
			// JOYSTICK is saved while no pad name is set, so the level opens in Pause, and the HUD
			// stays hidden.
			Level(false, TBR.InputType.JOYSTICK);
			Assert.Equal("Pause", State());
			Assert.True(Shown("PauseMenu"));
			Run(0.3f);
			Assert.False(Shown("HumanGUI"));
		}

		/// <summary>
		/// A PS4 pad's Options button, where an Xbox pad has Start, pauses the level.
		/// </summary>
		[Fact]
		public void APS4PadsOptionsButtonPauses()
		{
			// This pad name is set before the load. Nothing pauses during the first 0.5 s, then
			// button 9 pauses the level.
			EngineHost.SetJoystickNames("Wireless Controller");
			Level(false, TBR.InputType.JOYSTICK);
			Run(0.5f);
			Assert.Equal("Play", State());
			EngineHost.PressKey("joystick 1 button 9");
			Run(0.1f);
			Assert.Equal("Pause", State());
			Assert.True(Shown("PauseMenu"));
		}

		[Fact]
		public void MapPausesShowsReachedSpawnPointsAndTeleportsThere()
		{
			Level(false);
			// x 5 takes the key and x 15 unlocks the map, which is saved as MapUnlockedKey 1. The
			// pulse marks the new unlock.
			MoveTramp(5f);
			MoveTramp(15f);
			Assert.Equal(1, SaveLoad.GetInt(GUI_Map.MapUnlockedKey, 0));
			Assert.True(GameObject.Find("MapButtonPulse") != null);

			Assert.True(Click("MapButton"));
			Assert.Equal("Pause", State());
			Assert.True(Shown("MapCanvas"));
			Assert.True(GameObject.Find("MapTutorial") != null);
			// The collected key shows on the map as Key_1, in this colour.
			Assert.Equal(new Color(1f, 0.68f, 0f, 1f), GameObject.Find("Map").transform.Find("Key_1").GetComponent<Image>().color);
			// No spawn point has been reached yet, so this level's point on the map can't be
			// chosen.
			Assert.False(GameObject.Find("MapSpawnPoint_" + mk_sLevel).GetComponent<Button>().interactable);
			// Closing animates. The 0.3 s run lets it end before the state goes back to Play.
			Click("MapCloseButton");
			Run(0.3f);
			Assert.Equal("Play", State());
			Assert.False(Shown("MapCanvas"));

			// Passing the spawn point at x 10 and returning to 0 makes the point clickable. On
			// this second opening the tutorial no longer shows.
			MoveTramp(10f);
			MoveTramp(0f);
			Click("MapButton");
			Assert.True(GameObject.Find("MapTutorial") == null);
			Assert.True(GameObject.Find("MapSpawnPoint_" + mk_sLevel).GetComponent<Button>().interactable);
			Click("MapSpawnPoint_" + mk_sLevel);
			// No leaves the tramp at x 0. Yes teleports it to the spawn point at x 10, and play
			// goes on.
			Click("AdviceNoButton");
			Assert.Equal(0f, Tramp.position.x);
			Click("MapSpawnPoint_" + mk_sLevel);
			Click("AdviceYesButton");
			Assert.Equal(10f, Tramp.position.x);
			Assert.Equal("Play", State());
		}

		[Fact]
		public void PauseMenuOffersTheMapToThePadOnlyAndTouchClosesTheHudMapBackToPlay()
		{
			Level(false);
			Click("PauseButton");
			// With touch input the pause menu has no map button answering, so Click returns false.
			Assert.False(Click("PauseMapButton"));
			Click("ResumeButton");
			Click("MapButton");
			Click("MapCloseButton");
			Run(0.3f);
			Assert.Equal("Play", State());
			Assert.False(Shown("PauseCanvas"));
			Assert.True(Shown("HumanGUI"));

			// A second load, with a pad named and JOYSTICK saved; now the pause menu's map button
			// opens the map.
			EngineHost.SetJoystickNames("Xbox One Controller");
			Level(false, TBR.InputType.JOYSTICK);
			Click("PauseButton");
			Assert.True(Click("PauseMapButton"));
			Assert.True(Shown("MapCanvas"));
		}

		[Fact]
		public void SpawnPointAndKeyStateKeptAcrossAStart()
		{
			Level(false);
			Assert.True(LevelObject("Barrier").activeSelf);
			Assert.False(LevelObject("Bridge").activeSelf);
			// x 10 fires the spawn point, then x 5 takes the key. The barrier stays up in this
			// run.
			MoveTramp(10f);
			MoveTramp(5f);
			Assert.True(LevelObject("Barrier").activeSelf);

			// A fresh load restores the saved world: barrier and gate door gone, bridge up, key
			// taken, and the tramp at the spawn point's x 10 with a respawn available.
			LoadScene(mk_sLevel);
			Run(0.1f);
			Assert.False(LevelObject("Barrier").activeSelf);
			Assert.False(LevelObject("Gate").transform.Find("GateDoor").gameObject.activeSelf);
			Assert.True(LevelObject("Bridge").activeSelf);
			Assert.False(LevelObject("Key_1").activeSelf);
			Assert.Equal(10f, Tramp.position.x);
			Assert.True(Find<RespawnManager>().CanBeRespawned());
		}

		/// <summary>
		/// Walking right, the tramp stops at the key, takes it and walks on; past the spawn point the world state that
		/// follows the key (the bridge) is due.
		/// </summary>
		[Fact]
		public void TheTrampStopsForTheKeyTakesItAndWalksOn()
		{
			Level(false);
			string sTakenIn = null;
			// Notes the tramp's animator state at the moment the key is collected. This shows the
			// pickup happened inside the KeyInteraction state.
			LevelObject("Key_1").GetComponent<Key>().OnCollected += delegate { sTakenIn = Tramp.GetComponent<Animator>().CurrentControllerState; };
			WalkTo(11f);
			Assert.Equal("KeyInteraction", sTakenIn);
			Assert.False(LevelObject("Key_1").activeSelf);
			Assert.Equal(1, KeyManager.KeyCount(mk_sLevel));
			// Once the tramp walks on, its FSM data no longer holds the key.
			Assert.Null(((TBR.FSMTrampData)Find<TBR.FSMTrampController>().CharData).m_oKey);
			Assert.True(LevelObject("AfterKeyTaken").GetComponent<BasedOnKeyTaken>().IsSpawnPointFired);
			Assert.Empty(m_asErrors);
		}

		/// <summary>
		/// On the way to the level's end the tramp passes the sparks and walks through the skate park; reaching the end
		/// finishes the game there and Level_02a loads; past its spawn point the map
		/// offers both levels' points, and the teleport back to Level_01 works.
		/// </summary>
		[Fact]
		public void TheLevelsEndLoadsTheNextLevelAndTheMapLeadsBack()
		{
			Level(false);
			MoveTramp(10f);
			// After the spawn point at x 10, the tramp is put at 82.5 and walks right while the
			// arrow key is held.
			MoveTramp(82.5f);
			bool bFinished = false;
			Find<GameManager>().OnGameFinished += delegate { bFinished = true; };
			EngineHost.HoldKey(KeyCode.RightArrow);
			Run(1f);
			// One second in, the sparks' sound is playing. Two more seconds reach the skate park
			// and the level's end.
			Assert.True(Find<SFXManager>().IsPlaying(SFXEnum.ELECTRIC_SPARKS, 0));
			Run(2f);
			EngineHost.ReleaseKey(KeyCode.RightArrow);
			Assert.True(UnityAchievementManager.IsAchievementDone(AchievementType.WALK_IN_SKATEPARK));
			Assert.True(bFinished);
			// 2 s for Level_02a to load.
			Run(2f);
			Assert.Equal("Level_02a", SceneManager.GetActiveScene().name);

			// Walking to 10.5 in Level_02a passes its spawn point, so its map button is clickable
			// as well.
			WalkTo(10.5f);
			Click("MapButton");
			Assert.True(GameObject.Find("MapSpawnPoint_Level_02a").GetComponent<Button>().interactable);
			Click("MapSpawnPoint_Level_01");
			Click("AdviceYesButton");
			// Teleporting to another level loads that level and puts the tramp on its saved spawn
			// point at x 10.
			Run(2f);
			Assert.Equal(mk_sLevel, SceneManager.GetActiveScene().name);
			Assert.Equal(10f, Tramp.position.x);
			Assert.Empty(m_asErrors);
		}

		/// <summary>
		/// The pause menu's options are inside the pause canvas: a pad's Start that resumes while they are open hides
		/// them with it.
		/// </summary>
		[Fact]
		public void APadsStartResumingFromThePauseOptionsHidesThem()
		{
			EngineHost.SetJoystickNames("Xbox One Controller");
			Level(false, TBR.InputType.JOYSTICK);
			Click("PauseButton");
			Click("PauseOptionsButton");
			Assert.True(Shown("OptionsPanel"));
			// Button 7 is pressed while the options panel is open inside the pause canvas.
			EngineHost.PressKey("joystick 1 button 7");
			Run(0.5f);
			Assert.Equal("Play", State());
			Assert.False(Shown("OptionsPanel"));
		}

		[Fact]
		public void CheckRestartWithNoSpawnPointReachedRestartsFromTheLevelStart()
		{
			Level(false);
			// Whatever x the scene starts the tramp at.
			float fStart = Tramp.position.x;
			Assert.False(Find<RespawnManager>().CanBeRespawned());
			int iRestarts = 0;
			Find<GameManager>().OnGameRestarted += delegate { iRestarts++; };
			MoveTramp(3f);
			// With no spawn point reached, CheckRestart restarts the level once. The tramp goes
			// back to its start x, not 3, and the HUD shows.
			Find<GameManager>().CheckRestart();
			Run(0.1f);
			Assert.Equal(1, iRestarts);
			Assert.Equal("Play", State());
			Assert.Equal(fStart, Tramp.position.x);
			Assert.True(Shown("HumanGUI"));
			Assert.Empty(m_asErrors);
		}
		#endregion
	}
}
