// Tests of the world effects, statistics and platform checks in the start's scenes.
using System;
using System.Reflection;
using DarkTonic.MasterAudio;
using LantaRa.Start;
using UnityEngine;
using Xunit;

namespace LantaRa.Tests
{
	public class WorldTests : GameTest
	{
		#region Helpers
		private const string mk_sLevel = "Level_01";

		/// <summary>
		/// The level, past its first play (no first-time cinematic).
		/// </summary>
		private void Level()
		{
			SaveLoad.SetInt("FirstPlayCinematic", 1);
			LoadScene(mk_sLevel);
		}

		private static T Get<T>(string sObject) where T : Component
		{
			return GameObject.Find(sObject).GetComponent<T>();
		}

		private static object Call(object oTarget, string sMethod, params object[] aoArgs)
		{
			return oTarget.GetType().GetMethod(sMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(oTarget, aoArgs);
		}

		/// <summary>
		/// The mouse's left button goes down on one world point and is let go on another, after 1.5 s there.
		/// </summary>
		private void MouseDrag(Vector3 v3From, Vector3 v3To)
		{
			EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(v3From));
			EngineHost.Step(Program.mk_fStep);
			EngineHost.HoldKey(KeyCode.Mouse0);
			EngineHost.Step(Program.mk_fStep);
			EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(v3To));
			Run(1.5f);
			EngineHost.ReleaseKey(KeyCode.Mouse0);
			EngineHost.Step(Program.mk_fStep);
		}

		private static void MousePress(Vector3 v3World)
		{
			EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(v3World));
			EngineHost.Step(Program.mk_fStep);
			EngineHost.PressKey(KeyCode.Mouse0);
			EngineHost.Step(Program.mk_fStep);
		}

		private void GodState(bool bGod)
		{
			if (bGod)
			{
				Find<MaskManager>().StartGodMode();
			}
			else
			{
				Find<MaskManager>().FinishGodMode();
			}
			Run(0.1f);
		}
		#endregion

		#region Tests
		[Fact]
		public void GodStateSwitchesMaterialsRenderersObjectsParticlesAndPulse()
		{
			Level();
			Run(0.1f);
			Renderer oWall = Get<Renderer>("GlyphWall");
			Material oGodRock = oWall.GetComponent<GraphicStateSwitch>().GodStateMaterials[0];
			Assert.Equal("Rock_Human", oWall.materials[0].name);

			GodState(true);
			Assert.Same(oGodRock, oWall.materials[0]);
			Assert.False(Get<Renderer>("HumanBridge").enabled);
			Assert.Null(GameObject.Find("Railing"));
			Assert.True(Get<Renderer>("GodGlyphs").enabled);
			Assert.True(Get<ParticleSystem>("GodDust").isPlaying);
			Assert.Equal("Firefly_God", Get<Renderer>("Fireflies").material.name);
			Assert.Equal(Color.cyan, Get<ParticleSystem>("Fireflies").startColor);
			Assert.Equal(Color.cyan, Get<ParticleSystem>("Mist").startColor);
			Run(0.4f);
			Assert.InRange(oGodRock.GetFloat("_EmissiveIntensity"), 0.5f, 2f);

			GodState(false);
			float fPulse = oGodRock.GetFloat("_EmissiveIntensity");
			Run(0.3f);
			Assert.Equal(fPulse, oGodRock.GetFloat("_EmissiveIntensity"));
			Assert.Equal("Rock_Human", oWall.materials[0].name);
			Assert.True(Get<Renderer>("HumanBridge").enabled);
			Assert.NotNull(GameObject.Find("Railing"));
			Assert.False(Get<Renderer>("GodGlyphs").enabled);
			Assert.False(Get<ParticleSystem>("GodDust").isPlaying);
			Assert.Equal(Color.yellow, Get<ParticleSystem>("Fireflies").startColor);
			Assert.Equal(Color.white, Get<ParticleSystem>("Mist").startColor);
			Assert.True(Get<Renderer>("Background").sharedMaterial.mainTextureOffset.x > 0f);

			// The pulse's empty material slot is warned of and skipped.
			Assert.Contains("SFX_GlyphsPulse - Material is null or without _EmissiveIntensity property.", m_asLog);
			Assert.True(m_asErrors.Count == 0, string.Join("\n", m_asErrors));
		}

		[Fact]
		public void GodStateSwitchesLightmapsLightsAndAmbient()
		{
			Level();
			Assert.Equal("Lightmap_Human", LightmapSettings.lightmaps[0].lightmapFar.name);

			GodState(true);
			Assert.Equal("Lightmap_God", LightmapSettings.lightmaps[0].lightmapFar.name);
			Assert.NotNull(GameObject.Find("GodLights"));
			Assert.Null(GameObject.Find("HumanLights"));
			Assert.Equal(1.5f, RenderSettings.ambientIntensity);

			GodState(false);
			Assert.Equal("Lightmap_Human", LightmapSettings.lightmaps[0].lightmapFar.name);
			Assert.NotNull(GameObject.Find("HumanLights"));
			Assert.Equal(1f, RenderSettings.ambientIntensity);
		}

		[Fact]
		public void SFXPoolsPlayByTypeAndIndexEmitOnVisibleAndOnCollision()
		{
			Level();
			SFXManager oSFX = Find<SFXManager>();
			Assert.Equal(3, oSFX.GetAllSFX(SFXEnum.DUST_IMPACT).Length);

			// Busy elements are skipped; the hash overrides size and flips the offset.
			Assert.Equal(0, oSFX.Play(SFXEnum.DUST_IMPACT, new Vector3(5f, 0f, 0f), false));
			int iSecond = oSFX.Play(SFXEnum.DUST_IMPACT, new Vector3(5f, 0f, 0f), null, SFXManager.Hash("size", 2f), true);
			Assert.Equal(1, iSecond);
			Assert.Equal(2f, oSFX.GetSFX(SFXEnum.DUST_IMPACT, 1).GetComponent<ParticleSystem>().startSize);
			oSFX.Pause(SFXEnum.DUST_IMPACT, 1);
			Assert.False(oSFX.IsPlaying(SFXEnum.DUST_IMPACT, 1));
			oSFX.Unpause(SFXEnum.DUST_IMPACT, 1);
			Assert.True(oSFX.IsPlaying(SFXEnum.DUST_IMPACT, 1));
			oSFX.Stop(SFXEnum.DUST_IMPACT, 1, true);
			Assert.False(oSFX.IsAlive(SFXEnum.DUST_IMPACT, 1));

			// On screen: sparks play, follow the object and stop 3 s after it leaves the screen.
			GameObject oSparks = GameObject.Find("Sparks");
			oSparks.transform.position = new Vector3(2f, 2f, 0f);
			EngineHost.Step(Program.mk_fStep);
			Assert.True(oSFX.IsPlaying(SFXEnum.ELECTRIC_SPARKS, 0));
			Assert.Same(oSparks.transform, oSFX.GetSFX(SFXEnum.ELECTRIC_SPARKS, 0).transform.parent);
			oSparks.transform.position = new Vector3(120f, 2f, 0f);
			EngineHost.Run(3.2f, 0.2f);
			Assert.False(oSFX.IsAlive(SFXEnum.ELECTRIC_SPARKS, 0));

			// The tramp's layer entering the water splashes, once per cooldown.
			GameObject oSwimmer = new GameObject("Swimmer");
			oSwimmer.layer = Find<Keeper>().TrampTransform.gameObject.layer;
			oSwimmer.AddComponent<BoxCollider>();
			oSwimmer.transform.position = GameObject.Find("Water").transform.position;
			EngineHost.Step(Program.mk_fStep);
			Assert.True(oSFX.IsPlaying(SFXEnum.WATER_SPLASH, 0));
		}

		/// <summary>
		/// The level's route, walked once: the statistics count and save along it, the landings sound by ground and
		/// height, and the sun's ray on the boss opens the final door, through which the tramp walks back to the menu;
		/// there achievements cleared come back from the saved progress as the next level starts.
		/// </summary>
		[Fact]
		public void TheLevelsRouteCountsStatisticsLandsByGroundAndEndsThroughTheFinalDoor()
		{
			SaveLoad.SetInt("SavegameAvailable", (int)ESave.YES);
			SaveLoad.SetInt(TBR.TrampPlayerInput.TouchInputTypeKey, (int)TBR.InputType.TOUCH);
			Level();
			Run(0.5f);
			Transform oTramp = Find<Keeper>().TrampTransform;
			TBR.FSMTrampData oData = (TBR.FSMTrampData)Find<TBR.FSMTrampController>().CharData;

			// A trip through the portal on the left (the stick up), out at its destination.
			WalkTo(-5f);
			EngineHost.HoldKey(KeyCode.UpArrow);
			Run(0.1f);
			Assert.Same(GameObject.Find("PortalA").GetComponent<TBR.Portal>(), oData.m_oTargetPortal);
			Run(0.4f);
			EngineHost.ReleaseKey(KeyCode.UpArrow);
			Run(0.1f);
			Assert.Null(oData.m_oTargetPortal);
			Assert.InRange(oTramp.position.x, -14.1f, -13.9f);
			Assert.Equal(1f, UnityAchievementManager.GetAchievementProgress(AchievementType.USE_PORTALS));

			// Right over the boulder, catching both collectables of the level: the count goes out 4 s after the last.
			WalkTo(-11f);
			JumpWith(KeyCode.RightArrow);
			WalkTo(30.5f);
			Assert.False(UnityAchievementManager.IsAchievementDone(AchievementType.CATCH_COLLECTIBLE_LEVEL_1));
			EngineHost.Run(4.2f, 0.2f);
			Assert.True(UnityAchievementManager.IsAchievementDone(AchievementType.CATCH_COLLECTIBLE_LEVEL_1));

			// Into the pit: a death. Then over it; a drop of 1.5 m from the first step lands on rock; up the steps to
			// 4.5 m and off the highest through the fall-from-height area onto the sand below.
			WalkIntoThePit();
			Run(1.5f);
			Assert.Equal(1f, SaveLoad.GetFloat("Save_DIE_MANY_TIMES", 0f));
			WalkTo(43.5f);
			JumpWith(KeyCode.RightArrow);
			WalkTo(51.6f);
			JumpWith(KeyCode.RightArrow);
			Assert.Equal(1.5f, oTramp.position.y);
			WalkTo(51f);
			Assert.Equal(0f, oTramp.position.y);
			Assert.True(SoundPlaying("sfx_char_land_rock"));
			WalkTo(51.6f);
			JumpWith(KeyCode.RightArrow);
			JumpWith(KeyCode.RightArrow);
			Assert.Equal(3f, oTramp.position.y);
			JumpWith(KeyCode.RightArrow);
			Run(0.5f);
			Assert.Equal(-1.2f, oTramp.position.y, 3);
			Assert.True(SoundPlaying("sfx_char_land_sand_high"));
			Assert.False(SoundPlaying("sfx_char_land_rock_high"));
			Assert.True(UnityAchievementManager.IsAchievementDone(AchievementType.FALL_FROM_HIGHT));

			// Back by the map to the start; the mask on, two clouds dragged over the mill: 7 s of rain are saved.
			Click("MapButton");
			Click("MapSpawnPoint_" + mk_sLevel);
			Click("AdviceYesButton");
			Run(1f);
			WalkTo(0.5f);
			Run(1.5f);
			EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(oTramp.position + new Vector3(0f, 0.5f, 0f)));
			EngineHost.PressKey(KeyCode.Mouse0);
			Run(1.2f);
			Assert.True(Find<MaskManager>().IsInGodState);
			MouseDrag(GameObject.Find("Cloud1").transform.position, new Vector3(6.5f, 4f, 0f));
			MouseDrag(GameObject.Find("Cloud2").transform.position, new Vector3(7.5f, 4f, 0f));
			Run(8f);
			Assert.InRange(SaveLoad.GetFloat("Save_RAIN_FOREVER", 0f), 7f, 7.1f);
			Assert.Equal(10f, Statistics.GetStatsMaxProgress(AchievementType.WALK_FOR_MILES));
			Assert.True(SaveLoad.GetFloat("Save_WALK_FOR_MILES", 0f) > 0f);

			// Play time counts while playing, in whole minutes saved.
			int iSeconds = Statistics.GetPlayedTimeInSeconds();
			EngineHost.Run(61f, 0.5f);
			Assert.InRange(Statistics.GetPlayedTimeInSeconds() - iSeconds, 60, 62);
			Assert.True(SaveLoad.GetInt(Statistics.PlayedTimeToken, 0) >= 1);

			// Moon time in minutes, flushed every 10 s and when it hides: a press on the sun/moon switch brings the night,
			// another the day. The first boss win (the sun's ray on the boss) also grants the speed and few-deaths
			// achievements; the final door opens and the tramp walks through it, then the menu loads.
			float fMoon = SaveLoad.GetFloat("Save_PLAY_BY_NIGHT", 0f);
			MousePress(GameObject.Find("SunMoonSwitch").transform.position);
			EngineHost.Run(12f, 0.5f);
			MousePress(GameObject.Find("SunMoonSwitch").transform.position);
			Assert.InRange(SaveLoad.GetFloat("Save_PLAY_BY_NIGHT", 0f) - fMoon, 0.19f, 0.21f);
			Assert.True(Click("SunRotate"));
			EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(GameObject.Find("FinalBoss").transform.position));
			Run(0.1f);
			EngineHost.PressKey(KeyCode.Mouse0);
			Run(0.1f);
			Assert.Equal(1f, SaveLoad.GetFloat("Save_FINAL_BOSS_TWICE", 0f));
			Assert.True(UnityAchievementManager.IsAchievementDone(AchievementType.GOD_SPEED));
			Assert.True(UnityAchievementManager.IsAchievementDone(AchievementType.RIDE_ETERNAL));
			Run(0.9f);
			Assert.Equal("WalkThroughFinalDoor", oTramp.GetComponent<Animator>().CurrentControllerState);
			Assert.True(GameObject.Find("FX_EndGame") != null);
			Assert.True(GameObject.Find("FinalBossDoor").GetComponent<Animator>().GetBool("OpenDoor"));
			Run(1f);
			Assert.True(SoundPlaying("sfx_final_door"));
			Run(2f);
			Assert.InRange(oTramp.position.z, 1f, 4f);
			Assert.InRange(oTramp.position.x, -4f, -2f);
			Run(6f);
			Assert.Equal(Savenames.MainMenu, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

			// The debug overlay clears the achievements; the next level's start sends the saved progress back.
			EngineHost.PressKey(KeyCode.X);
			Run(0.1f);
			Assert.True(Click("ClearStatsButton"));
			EngineHost.PressKey(KeyCode.X);
			Click("PlayButton");
			Click("ContinueButton");
			Run(2f);
			Assert.Equal(1f, UnityAchievementManager.GetAchievementProgress(AchievementType.USE_PORTALS));
		}

		[Fact]
		public void StartSyncKeepsTheHigherOfServiceAndLocalProgress()
		{
			UnityAchievementManager.SetAchievementProgress(AchievementType.DIE_MANY_TIMES, 12f, 100f);
			SaveLoad.SetFloat("Save_DIE_MANY_TIMES", 9f);
			UnityAchievementManager.SetAchievementProgress(AchievementType.USE_PORTALS, 5f, 25f);
			SaveLoad.SetFloat("Save_USE_PORTALS", 25f);
			Level();
			Assert.Equal(12f, SaveLoad.GetFloat("Save_DIE_MANY_TIMES", 0f));
			Assert.Equal(25f, UnityAchievementManager.GetAchievementProgress(AchievementType.USE_PORTALS));
			Assert.True(UnityAchievementManager.IsAchievementDone(AchievementType.USE_PORTALS));
		}

		[Fact]
		public void SteamManagerQuitsWithoutSteamAndOverlayPausesFromBehindTheCheck()
		{
			Level();
			Run(0.1f);
			Type oSteamManager = typeof(Statistics).Assembly.GetType("SteamManager");
			new GameObject("SteamManager").AddComponent(oSteamManager);
			Assert.True(EngineHost.IsQuitRequested);
			Assert.False((bool)oSteamManager.GetProperty("Initialized").GetValue(null));

			// Behind the check: the overlay's callback as Steam would send it, straight to the in-game menu.
			bool bPaused = false;
			Find<GameManager>().OnPause += delegate { bPaused = true; };
			Call(Find<GUI_IngameMenu>(), "OnSteamOverlay", true);
			EngineHost.Step(Program.mk_fStep);
			Assert.True(bPaused);
		}

		[Fact]
		public void LicenceServerRefusesAndTheGameStaysUnlicensed()
		{
			LoadScene(Savenames.MainMenu);
			Run(0.1f);
			Assert.Contains("AndroidLicenseChecker - the licence server refused this copy.", m_asLog);
			Assert.False(TBRAndroidLicense.IsLicensed);
		}

		[Fact]
		public void DebugOverlayToggledWithXShowsTheLog()
		{
			LoadScene(Savenames.MainMenu);
			DebugGUI oDebugGUI = Find<DebugGUI>();
			Assert.False(oDebugGUI.IsActive);
			EngineHost.PressKey(KeyCode.X);
			Run(0.1f);
			Assert.True(oDebugGUI.IsActive);
			Assert.True(Click("DebugButton"));
			Debug.Log("hello overlay");
			EngineHost.Step(Program.mk_fStep);
			Assert.Contains("hello overlay", Get<UnityEngine.UI.Text>("DebugText").text);

			UnityAchievementManager.SetAchievementDone(AchievementType.GOD_SPEED, 1);
			Assert.True(Click("ClearStatsButton"));
			Assert.False(UnityAchievementManager.IsAchievementDone(AchievementType.GOD_SPEED));
			EngineHost.PressKey(KeyCode.X);
			Run(0.1f);
			Assert.False(oDebugGUI.IsActive);
		}
		#endregion
	}
}
