// The god-state powers in the start's level scene: cursor, sun, moon, rain, rift and earth rotation (J17, J27-J31).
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
		/// Level_01 after its first play (no cinematic), mouse and touch input, the powers owned; then the god state.
		/// </summary>
		private void StartInGodState(params EPower[] aeOwned)
		{
			SaveLoad.SetInt("FirstPlayCinematic", 1);
			SaveLoad.SetInt(TrampPlayerInput.TouchInputTypeKey, (int)InputType.TOUCH);
			foreach (EPower ePower in aeOwned)
			{
				SaveLoad.SetInt(Savenames.GodPowerPrefix + ePower, (int)EMask.ACTIVE);
			}
			LoadScene("Level_01");
			Run(1f);
			Find<MaskManager>().StartGodMode();
			Run(0.1f);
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

		private void DragTo(Vector3 v3World, float fSeconds)
		{
			EngineHost.SetMousePosition(OnScreen(v3World));
			Run(fSeconds);
		}

		private static void Release()
		{
			EngineHost.ReleaseKey(KeyCode.Mouse0);
			EngineHost.Step(Program.mk_fStep);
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
		/// J17: hovering the shown sun gives the over cursor and, after 0.2 s, its tooltip; the hidden moon and an
		/// unowned rift ignore the hover; the sun's rotate mode shows the target cursor; leaving god mode the default.
		/// </summary>
		[Fact]
		public void HoverOnTheSunShowsItsCursorAndTooltipAndRotateModeTheTarget()
		{
			StartInGodState(EPower.CELESTIAL);
			Sun oSun = Find<Sun>();
			SunCursorSelect oSunCursor = Find<SunCursorSelect>();
			EngineHost.SetField(oSunCursor, "m_eToolTipKey", LocalizationKey.LOC_ADV_EXIT);

			Find<MoonCursorSelect>().Enter();
			Find<RiftCursorSelect>().Enter();
			Assert.NotEqual("cursor_over", CursorName());

			oSun.Show();
			oSunCursor.Enter();
			Run(0.25f);
			Assert.Equal("cursor_over", CursorName());
			Assert.Equal(LocalizationManager.GetKeyText(LocalizationKey.LOC_ADV_EXIT), Named("ToolTipText").GetComponent<UnityEngine.UI.Text>().text);

			oSunCursor.Exit();
			Assert.True(Click("SunRotate"));
			Assert.Equal("cursor_target", CursorName());

			Find<MaskManager>().FinishGodMode();
			Assert.Equal("cursor_default", CursorName());
			Assert.Empty(m_asErrors);
		}

		/// <summary>
		/// J27: the selected sun follows the pointer right and is dropped when the pointer leaves its band; in rotate
		/// mode it aims at the pointer below it, and a press shoots the ray: off the mirror onto the stone.
		/// </summary>
		[Fact]
		public void TheSunIsDraggedAimedAndItsRayBouncesOffTheMirrorOntoTheStone()
		{
			StartInGodState(EPower.CELESTIAL);
			Sun oSun = Find<Sun>();
			SunRay oRay = Find<SunRay>();
			oSun.Show();

			Assert.True(Click("SunRotate"));
			oSun.RotateSunMouse();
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
			oSun.SelectSun(OnScreen(v3Start), 0);
			DragTo(v3Start + new Vector3(2f, 0f, 0f), 0.5f);
			Assert.True(oSun.Selected);
			Assert.InRange(oSun.transform.position.x - v3Start.x, 1.9f, 2.1f);
			DragTo(v3Start + new Vector3(2f, 5f, 0f), 0.1f);
			Assert.False(oSun.Selected);
			Release();
			Assert.Empty(m_asErrors);
		}

		/// <summary>
		/// SunRay.cs:132: a chain of seven mirrors fills the hit list with the first hit and six bounces.
		/// </summary>
		[Fact]
		public void ARayBouncingOffSevenMirrorsKeepsEveryHit()
		{
			StartInGodState(EPower.CELESTIAL);
			Sun oSun = Find<Sun>();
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
			oSun.Show();
			Assert.True(Click("SunRotate"));
			Press(new Vector3(0f, -3f, 0f));
			Run(0.1f);

			foreach (GameObject oMirror in aoMirrors)
			{
				Assert.True(Find<SunRay>().IsObjectHitBySun(oMirror));
				Assert.True(oMirror.GetComponent<Collider>().enabled);
			}
			Assert.Empty(m_asErrors);
		}
		#endregion
	}
}
