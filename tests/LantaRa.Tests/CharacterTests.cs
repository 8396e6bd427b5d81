// Tests of the character in the start's level scene, driven by typed keys where a player would.
using LantaRa;
using LantaRa.InputSystem;
using LantaRa.Start;
using TBR;
using UnityEngine;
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
			Run(0.8f);

			// The press on the tramp also put the mask on: the tramp stays through the transition (Left still held, let
			// go in god state), then god state.
			Assert.Equal(fTapX, m_oTramp.position.x);
			Assert.True(Find<MaskManager>().IsInGodState);
			float fGodX = m_oTramp.position.x;
			Hold(KeyCode.LeftArrow, 0.5f);
			Press(KeyCode.Space);
			Assert.Equal(new Vector3(fGodX, 0f, 0f), m_oTramp.position);
			EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(m_oTramp.position + new Vector3(0f, 0.5f, 0f)));
			Press(KeyCode.Mouse0);
			Assert.False(Find<MaskManager>().IsInGodState);
			// Left was let go in god state: back in the human state a finger on the left half is the stick.
			Touch oTouch = new Touch();
			oTouch.position = new Vector2(100f, 300f);
			EngineHost.SetTouches(oTouch);
			Run(0.1f);
			Assert.Equal(StickManager.InputPriority.TOUCH, Find<StickManager>().CurrentInputUsed);
			EngineHost.SetTouches();
			Run(0.1f);

			Click("PauseButton");
			SaveLoad.SetInt(TrampPlayerInput.TouchInputTypeKey, (int)InputType.JOYSTICK);
			Click("ResumeButton");
			Assert.True(Shown("HintGamepad") && Shown("HintGamepadJump"));
			Assert.False(Shown("HintMouseKeyboard") || Shown("HintMouseKeyboardJump"));
			Assert.False(Find<TriggerFXByTramp>().GetComponent<ParticleSystem>().isPlaying);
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
