// Tests of the character in the start's level scene, driven by typed keys where a player would.
using LantaRa;
using LantaRa.Start;
using TBR;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace LantaRa.Tests
{
	public class CharacterTests : GameTest
	{
		#region Helpers
		private Transform m_oTramp;

		/// <summary>
		/// Level_01 after its first play (no cinematic), mouse and keyboard chosen, once input is on.
		/// </summary>
		private void LoadLevel()
		{
			SaveLoad.SetInt("FirstPlayCinematic", 1);
			SaveLoad.SetInt(TrampPlayerInput.TouchInputTypeKey, (int)InputType.TOUCH);
			LoadScene("Level_01");
			Run(0.5f);
			m_oTramp = Find<Keeper>().TrampTransform;
		}

		private void Hold(KeyCode eKey, float fSeconds)
		{
			EngineHost.HoldKey(eKey);
			Run(fSeconds);
			EngineHost.ReleaseKey(eKey);
			Run(0.1f);
		}

		private void Press(KeyCode eKey)
		{
			EngineHost.PressKey(eKey);
			Run(0.1f);
		}

		private void Place(float fX, float fY, float fZ)
		{
			m_oTramp.position = new Vector3(fX, fY, fZ);
		}

		private static bool Shown(string sName)
		{
			return GameObject.Find(sName) != null;
		}

		private static bool SoundPlaying(string sGroup)
		{
			return GameObject.Find(sGroup).GetComponentInChildren<AudioSource>().isPlaying;
		}
		#endregion

		#region Tests
		/// <summary>
		/// A finger put down away from the tramp jumps it, as a click does.
		/// </summary>
		[Fact]
		public void AFingerDownAwayFromTheTrampJumps()
		{
			LoadLevel();
			Touch oTouch = new Touch();
			oTouch.position = new Vector2(1500f, 500f);
			EngineHost.SetTouches(oTouch);
			Run(0.2f);
			Assert.True(m_oTramp.position.y > 0.5f);
			EngineHost.SetTouches();
			Run(0.1f);
		}

		[Fact]
		public void StickWalksAndStopsJumpsTapOnTrampStopsAndPutsTheMaskOnOffInGodStateHintsByInputType()
		{
			LoadLevel();
			Assert.True(Shown("HintMouseKeyboard") && Shown("HintMouseKeyboardJump"));
			Assert.False(Shown("HintGamepad") || Shown("HintGamepadJump"));
			Assert.True(Find<TriggerFXByTramp>().GetComponent<ParticleSystem>().isPlaying);

			Animator oAnimator = m_oTramp.GetComponent<Animator>();
			Assert.Equal("Idle", oAnimator.CurrentControllerState);
			EngineHost.HoldKey(KeyCode.RightArrow);
			Run(0.5f);
			Assert.Equal("Walk", oAnimator.CurrentControllerState);
			Run(0.5f);
			EngineHost.ReleaseKey(KeyCode.RightArrow);
			Run(0.1f);
			float fStop = m_oTramp.position.x;
			Assert.InRange(fStop, 3f, 4.5f);
			Run(0.5f);
			Assert.Equal(fStop, m_oTramp.position.x);
			Assert.Equal("Idle", oAnimator.CurrentControllerState);

			Press(KeyCode.Space);
			Assert.True(m_oTramp.position.y > 0.5f);
			Assert.Equal(fStop, m_oTramp.position.x);
			Run(1f);
			Assert.Equal(0f, m_oTramp.position.y);

			EngineHost.HoldKey(KeyCode.RightArrow);
			Run(0.1f);
			Press(KeyCode.Space);
			EngineHost.ReleaseKey(KeyCode.RightArrow);
			float fAirX = m_oTramp.position.x;
			Run(0.3f);
			Assert.True(m_oTramp.position.y > 0f && m_oTramp.position.x > fAirX + 0.9f);
			Run(1f);

			// The side jump ended at the first mask: taken, it unlocks the god state.
			Assert.Equal((int)EMask.ACTIVE, SaveLoad.GetInt(Savenames.GodPowerPrefix + EPower.CELESTIAL, 0));
			Assert.Equal(1, SaveLoad.GetInt(Savenames.FirstMaskCatched, 0));
			Assert.False(GameObject.Find("Mask_CELESTIAL"));

			EngineHost.HoldKey(KeyCode.LeftArrow);
			Run(0.2f);
			EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(m_oTramp.position + new Vector3(0f, 0.5f, 0f)));
			EngineHost.HoldKey(KeyCode.Mouse0);
			Run(0.1f);
			float fTapX = m_oTramp.position.x;
			Run(0.3f);
			Assert.Equal(fTapX, m_oTramp.position.x);
			EngineHost.ReleaseKey(KeyCode.Mouse0);
			Run(0.3f);
			EngineHost.ReleaseKey(KeyCode.LeftArrow);
			Run(0.5f);

			// The press on the tramp also put the mask on: the tramp stays through the transition, then god state.
			Assert.Equal(fTapX, m_oTramp.position.x);
			Assert.True(Find<MaskManager>().IsInGodState);
			float fGodX = m_oTramp.position.x;
			Hold(KeyCode.LeftArrow, 0.5f);
			Press(KeyCode.Space);
			Assert.Equal(new Vector3(fGodX, 0f, 0f), m_oTramp.position);
			EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(m_oTramp.position + new Vector3(0f, 0.5f, 0f)));
			Press(KeyCode.Mouse0);
			Assert.False(Find<MaskManager>().IsInGodState);

			Click("PauseButton");
			SaveLoad.SetInt(TrampPlayerInput.TouchInputTypeKey, (int)InputType.JOYSTICK);
			Click("ResumeButton");
			Assert.True(Shown("HintGamepad") && Shown("HintGamepadJump"));
			Assert.False(Shown("HintMouseKeyboard") || Shown("HintMouseKeyboardJump"));
			Assert.False(Find<TriggerFXByTramp>().GetComponent<ParticleSystem>().isPlaying);
		}

		[Fact]
		public void PortalByStickUpLandingSoundByGroundAndHeightFinalDoorPath()
		{
			LoadLevel();
			Portal oPortal = GameObject.Find("PortalA").GetComponent<Portal>();
			FSMTrampData oData = (FSMTrampData)Find<FSMTrampController>().CharData;

			Hold(KeyCode.LeftArrow, 1.25f);
			Assert.InRange(m_oTramp.position.x, -5.5f, -4.5f);
			EngineHost.HoldKey(KeyCode.UpArrow);
			Run(0.1f);
			Assert.Same(oPortal, oData.m_oTargetPortal);
			Run(0.4f);
			EngineHost.ReleaseKey(KeyCode.UpArrow);
			Run(0.1f);

			// Through the portal, out at its destination.
			Assert.Null(oData.m_oTargetPortal);
			Assert.InRange(m_oTramp.position.x, -14.1f, -13.9f);

			// Over the boulder and past the pit with side jumps; a drop of 1.5 m from the first step lands on rock; up
			// the steps to 4.5 m and off the last one onto the sand below.
			WalkTo(-11f);
			JumpWith(KeyCode.RightArrow);
			WalkTo(43.5f);
			JumpWith(KeyCode.RightArrow);
			WalkTo(51.6f);
			JumpWith(KeyCode.RightArrow);
			Assert.Equal(1.5f, m_oTramp.position.y);
			WalkTo(51f);
			Assert.Equal(0f, m_oTramp.position.y);
			Assert.True(SoundPlaying("sfx_char_land_rock"));
			WalkTo(51.6f);
			JumpWith(KeyCode.RightArrow);
			JumpWith(KeyCode.RightArrow);
			Assert.Equal(3f, m_oTramp.position.y);
			JumpWith(KeyCode.RightArrow);
			Run(0.5f);
			Assert.Equal(-1.2f, m_oTramp.position.y, 3);
			Assert.True(SoundPlaying("sfx_char_land_sand_high"));
			Assert.False(SoundPlaying("sfx_char_land_rock_high"));

			// Back by the map to the spawn point, left to the start; the mask on, the sun's ray aimed at the boss.
			Assert.True(Click("MapButton"));
			Assert.True(Click("MapSpawnPoint_Level_01"));
			Assert.True(Click("AdviceYesButton"));
			Run(2f);
			WalkTo(0.5f);
			Run(1.5f);
			EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(m_oTramp.position + new Vector3(0f, 0.5f, 0f)));
			Press(KeyCode.Mouse0);
			Run(1.2f);
			Assert.True(Find<MaskManager>().IsInGodState);
			Assert.True(Click("SunRotate"));
			Vector3 v3Boss = GameObject.Find("FinalBoss").transform.position;
			EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(v3Boss));
			Run(0.1f);
			EngineHost.HoldKey(KeyCode.Mouse0);
			Run(0.2f);
			EngineHost.ReleaseKey(KeyCode.Mouse0);
			Run(0.8f);
			Assert.Equal("WalkThroughFinalDoor", m_oTramp.GetComponent<Animator>().CurrentControllerState);
			Assert.True(Shown("FX_EndGame"));
			Assert.True(GameObject.Find("FinalBossDoor").GetComponent<Animator>().GetBool("OpenDoor"));
			Run(1f);
			Assert.True(SoundPlaying("sfx_final_door"));
			Run(2f);
			Assert.InRange(m_oTramp.position.z, 1f, 4f);
			Assert.InRange(m_oTramp.position.x, -4f, -2f);
			Run(6f);
			Assert.Equal(Savenames.MainMenu, SceneManager.GetActiveScene().name);
		}

		/// <summary>
		/// Past the steps the tramp drops into each dip, landing with the sound of its ground: wood, crystal, grass
		/// and the water.
		/// </summary>
		[Fact]
		public void EachDipPastTheStepsLandsWithTheSoundOfItsGround()
		{
			LoadLevel();
			Place(59f, 0f, 0f);
			string[] asSounds = { "sfx_char_land_wood", "sfx_char_land_crystal", "sfx_char_land_grass", "sfx_char_land_water_deep" };
			for (int i = 0; i < asSounds.Length; i++)
			{
				WalkTo(63.5f + 6f * i);
				Assert.Equal(-1.5f, m_oTramp.position.y);
				Assert.True(SoundPlaying(asSounds[i]), asSounds[i]);
				JumpWith(KeyCode.RightArrow);
			}
		}

		[Fact]
		public void TerrainNearTheTrampAndTheNearestOne()
		{
			LoadLevel();
			GrabbableManager oGrabbables = Find<GrabbableManager>();
			GFTerrain oLedge = GameObject.Find("Ledge").GetComponent<GFTerrain>();
			Transform oLog = GameObject.Find("FloatingLog").transform;
			Run(1f);
			Assert.Same(oLedge, oGrabbables.GetNearestGrabbable(m_oTramp.position));
			Assert.Same(oLedge, oGrabbables.GetCollidingGrabbable(new Bounds(new Vector3(3.5f, 2f, 2f), Vector3.one)));
			Assert.Null(oGrabbables.GetCollidingGrabbable(new Bounds(new Vector3(40f, 2f, 2f), Vector3.one)));
			Assert.NotEqual(0f, oLog.position.y);

			Place(-24f, 0f, 0f);
			Run(1.1f);
			Assert.Same(oLog.GetComponent<GFTerrain>(), oGrabbables.GetNearestGrabbable(m_oTramp.position));
		}

		[Fact]
		public void BouldersCrateTriggersSkateboardAndResetOnRespawn()
		{
			LoadLevel();
			Transform oBoulder = GameObject.Find("Boulder").transform;
			Rigidbody oCrate = GameObject.Find("Crate").GetComponent<Rigidbody>();
			Rigidbody oPortalBoulder = GameObject.Find("PortalBoulder").GetComponent<Rigidbody>();
			Rigidbody oBoard = GameObject.Find("Skateboard").GetComponent<Rigidbody>();

			Place(-10f, 2f, 0f);
			Run(0.5f);
			Assert.Same(oBoulder, m_oTramp.parent);
			Assert.Equal(RigidbodyConstraints.FreezeRotationZ, oBoulder.GetComponent<Rigidbody>().constraints);
			oBoulder.position = new Vector3(-11f, 0.5f, 0f);

			// Off screen and still, the crate rests kinematic; back in view it is a body again.
			oCrate.position = new Vector3(60f, 0.5f, 3f);
			Run(0.1f);
			Assert.True(oCrate.isKinematic);
			oCrate.position = new Vector3(-12f, 3f, 3f);
			Run(0.1f);
			Assert.False(oCrate.isKinematic);

			oPortalBoulder.position = new Vector3(-6.1f, 0.5f, 3f);
			Run(0.1f);
			Assert.True(oPortalBoulder.isKinematic && oPortalBoulder.GetComponent<Animation>().isPlaying);
			oPortalBoulder.position = new Vector3(-4f, 0.5f, 3f);
			Run(1.6f);
			Assert.False(oPortalBoulder.isKinematic);

			Place(-18.5f, 0f, 0f);
			Hold(KeyCode.LeftArrow, 1.5f);
			Assert.True(Shown("Sign"));
			Assert.True(!oBoard.isKinematic && oBoard.velocity.x < 0f);
			Assert.True(GameObject.Find("SkateDust").GetComponent<ParticleSystem>().isPlaying);

			WalkTo(-12.5f);
			JumpWith(KeyCode.RightArrow);
			WalkIntoThePit();
			Run(1.5f);
			Assert.False(Shown("Sign"));
			Assert.Equal(new Vector3(-10f, 0.5f, 0f), oBoulder.position);
			Assert.False(Find<FSMTrampController>().IsDead);
		}

		[Fact]
		public void JumpAndStickWhilePausedAreIgnored()
		{
			LoadLevel();
			Assert.True(Click("PauseButton"));
			Press(KeyCode.Space);
			Hold(KeyCode.RightArrow, 0.5f);
			Assert.Equal(Vector3.zero, m_oTramp.position);

			Assert.True(Click("ResumeButton"));
			Press(KeyCode.Space);
			Assert.True(m_oTramp.position.y > 0.5f);
		}
		#endregion
	}
}
