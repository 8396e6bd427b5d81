// The level scene's world part: SFX pools and collision effects, god-state graphics and lightmaps,
// statistics with its areas, the debug overlay. The water fills the last dip of the ground past the steps (x 80 to 82);
// past it, before the level's end, the sparks (x 84) and the skate park (x 84 to 94), where the walk to the end stops;
// the fall-from-height area is above the sand landing below the character part's steps; the shatter rock lies under
// the breaking rift's rock, and the backdrop, the electric arc, the god state's sparks and mist and the cracked stone
// in view of the level's start.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LantaRa.Start
{
	public static partial class LevelScene
	{
		#region World
		static partial void BuildWorld(GameObject oRoot)
		{
			Keeper oKeeper = Object.FindObjectOfType<Keeper>();
			LayerMask lmTramp = 1 << oKeeper.TrampTransform.gameObject.layer;
			GameObject oWorld = SceneKit.Child("World", oRoot);

			BuildSFX(oWorld, lmTramp);
			BuildGodStateGraphics(oWorld, oKeeper, oKeeper.MaskManager);
			BuildStatistics(oWorld, lmTramp);
			foreach (BaseComponent oComponent in oWorld.GetComponentsInChildren<BaseComponent>(true))
			{
				SceneKit.Set(oComponent, "m_oKeeper", oKeeper);
			}
			BuildDebugGUI(oRoot);
		}

		/// <summary>
		/// Below the Keeper's SFX manager, one tagged pool parent per effect kind; a rock that plays dust and a sound
		/// when hit (by the breaking rift's rock falling onto it), water that splashes when the tramp enters it, sparks
		/// shown while on screen and an electric arc turned to the camera.
		/// </summary>
		private static void BuildSFX(GameObject oWorld, LayerMask lmTramp)
		{
			SFXManager oSFXManager = Object.FindObjectOfType<SFXManager>();
			SFXPoolParent(oSFXManager, SFXEnum.DUST_IMPACT, 3);
			SFXPoolParent(oSFXManager, SFXEnum.WATER_SPLASH, 2);
			SFXPoolParent(oSFXManager, SFXEnum.ELECTRIC_SPARKS, 1);

			GameObject oRock = SceneKit.Child("ShatterRock", oWorld);
			oRock.transform.position = new Vector3(-6f, -4.8f, 0f);
			oRock.AddComponent<Rigidbody>().isKinematic = true;
			oRock.AddComponent<BoxCollider>();
			SceneKit.Set(oRock.AddComponent<TBR.CollisionSoundAndFX>(),
				"m_sSoundToTrigger", "sfx_ambience_rockShatter",
				"m_cCollisionVolume", new AnimationCurve(new Keyframe(0f, 0.2f), new Keyframe(25f, 1f)),
				"m_cCollisionPitchValue", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(25f, 1f)),
				"m_eFX", SFXEnum.DUST_IMPACT);

			SoundGroup("sfx_ambience_rockShatter");
			SoundGroup("sfx_char_land_water_deep");

			GameObject oWater = SceneKit.Child("Water", oWorld);
			oWater.transform.position = new Vector3(81f, -2f, 0f);
			oWater.layer = mk_iGroundLayer;
			oWater.tag = "Water";
			oWater.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 10f);
			SceneKit.Set(oWater.AddComponent<SFX_EmitterOnCollision>(),
				"m_eSFX", SFXEnum.WATER_SPLASH, "m_fTimeSpan", 1f, "m_kLayer", lmTramp,
				"m_kSFXManager", oSFXManager, "m_sSoundToPlayOnCollision", "sfx_char_land_water_deep");

			GameObject oSparks = SceneKit.Child("Sparks", oWorld);
			oSparks.transform.position = new Vector3(84f, 2f, 0f);
			oSparks.AddComponent<Renderer>();
			SceneKit.Set(oSparks.AddComponent<FX_EmitOnVisible>(), "m_oFXManager", oSFXManager, "eType", SFXEnum.ELECTRIC_SPARKS);

			GameObject oPylon = SceneKit.Child("ElectricPylon", oWorld);
			oPylon.transform.position = new Vector3(8f, 3f, 0f);
			GameObject oArc = SceneKit.Child("ElectricArc", oPylon);
			oArc.transform.localPosition = new Vector3(0f, 1f, 0f);
			oArc.AddComponent<Renderer>();
			oArc.AddComponent<SFX_ElectricLookAt>();
		}

		/// <summary>
		/// A sound group of the scene's MasterAudio (one variation, a second long), unless it has one of that name; returns
		/// the group's variation (null when the scene has no MasterAudio).
		/// </summary>
		private static AudioSource SoundGroup(string sName)
		{
			DarkTonic.MasterAudio.MasterAudio oAudio = Object.FindObjectOfType<DarkTonic.MasterAudio.MasterAudio>();
			if (oAudio != null && oAudio.transform.Find(sName) == null)
			{
				AudioClip oClip = new AudioClip();
				oClip.name = sName;
				EngineHost.SetField(oClip, "m_fLength", 1f);
				SceneKit.Add<AudioSource>("Variation", SceneKit.Child(sName, oAudio.gameObject)).clip = oClip;
			}
			return oAudio != null ? oAudio.transform.Find(sName).GetComponentInChildren<AudioSource>() : null;
		}

		private static void SFXPoolParent(SFXManager oSFXManager, SFXEnum eType, int iCount)
		{
			GameObject oParent = SceneKit.Child("SFX_" + eType, oSFXManager.gameObject);
			oParent.tag = "SFX";
			ParticleSystem oParticles = oParent.AddComponent<ParticleSystem>();
			SceneKit.Set(oParticles, "m_bLoop", false, "m_bPlayOnAwake", false, "m_fDuration", 1f, "m_fStartLifetime", 1f);
			oParent.AddComponent<Renderer>();
			SceneKit.Set(oParent.AddComponent<SFXData>(), "m_eEmitterType", eType, "m_iEmitterCount", iCount);
		}

		/// <summary>
		/// What the god state changes: a wall's materials and glyph pulse (one slot of its list left empty), a bridge
		/// hidden in god state, glyphs and particles shown only in it (sparks only while on screen), fireflies' material
		/// and colour, a mist's colour, the sun's stone's crack (one step per hit of the sun) kept across the material
		/// swap, and the lightmaps, lights and ambient light; and a scrolling backdrop.
		/// </summary>
		private static void BuildGodStateGraphics(GameObject oWorld, Keeper oKeeper, MaskManager oMaskManager)
		{
			Material oHumanRock = NewMaterial("Rock_Human");
			Material oGodRock = NewMaterial("Rock_God");
			oGodRock.SetFloat("_EmissiveIntensity", 0f);

			GameObject oWall = SceneKit.Child("GlyphWall", oWorld);
			oWall.AddComponent<Renderer>().materials = new Material[] { oHumanRock };
			GraphicStateSwitch oSwitch = oWall.AddComponent<GraphicStateSwitch>();
			SceneKit.Set(oSwitch, "m_oNormalStateMaterials", new Material[] { oHumanRock }, "m_oGodStateMaterials", new Material[] { oGodRock });
			SceneKit.Set(oWall.AddComponent<SFX_GlyphsPulse>(),
				"m_cPulse", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 2f), new Keyframe(2f, 0f)),
				"m_amMats", new Material[] { oGodRock, null });
			SceneKit.Set(SceneKit.Add<GraphicStateSwitchManager>("GraphicStateSwitchManager", oWorld),
				"m_oMaskManager", oMaskManager, "m_aoSwitches", new GraphicStateSwitch[] { oSwitch });

			GameObject oBridge = SceneKit.Child("HumanBridge", oWorld);
			oBridge.AddComponent<Renderer>();
			GameObject oRailing = SceneKit.Child("Railing", oWorld);
			SceneKit.Set(oBridge.AddComponent<HideInGodState>(), "m_aoObjectsToHide", new GameObject[] { oRailing });

			GameObject oGlyphs = SceneKit.Child("GodGlyphs", oWorld);
			oGlyphs.AddComponent<Renderer>().enabled = false;
			ParticleSystem oGodDust = SceneKit.Add<ParticleSystem>("GodDust", oWorld);
			SceneKit.Set(oGodDust, "m_bPlayOnAwake", false);
			GameObject oGodSparks = SceneKit.Child("GodSparks", oWorld);
			oGodSparks.transform.position = new Vector3(1f, 2f, 0f);
			oGodSparks.AddComponent<Renderer>();
			ParticleSystem oGodSparkParticles = oGodSparks.AddComponent<ParticleSystem>();
			SceneKit.Set(oGodSparkParticles, "m_bPlayOnAwake", false);
			FX_PlayOnVisibleNoManager oVisibleSparks = oGodSparks.AddComponent<FX_PlayOnVisibleNoManager>();
			SceneKit.Set(oVisibleSparks, "m_oParticleSystem", oGodSparkParticles);
			SceneKit.Set(oGlyphs.AddComponent<ActivateByState>(), "m_bHumanStateActive", false, "m_bGodStateActive", true,
				"m_aoGameObject", new GameObject[] { oGlyphs }, "m_aoParticles", new ParticleSystem[] { oGodDust },
				"m_aoVisibleParticles", new FX_PlayOnVisibleNoManager[] { oVisibleSparks });

			ParticleSystem oMist = SceneKit.Add<ParticleSystem>("Mist", oWorld);
			oMist.transform.position = new Vector3(-1f, 1f, 0f);
			oMist.startColor = Color.white;
			SceneKit.Set(oMist.gameObject.AddComponent<SFXGodStateColorChange>(), "m_oGodStartColor", Color.cyan);

			GameObject oStone = GameObject.Find("SunStone");
			oStone.AddComponent<Renderer>().material = NewMaterial("Stone_Crack");
			SFX_QuakeCrack oCrack = oStone.AddComponent<SFX_QuakeCrack>();
			SceneKit.Set(oCrack, "m_oKeeper", oKeeper, "m_iTotalSteps", 4, "m_fTimeStep", 0.25f);
			UnityEvent oOnHitBySun = new UnityEvent();
			oOnHitBySun.AddListener(oCrack.PlaySingleStep);
			SceneKit.Set(oStone.GetComponent<SunReactiveElement>(), "m_oOnHitBySun", oOnHitBySun);

			Material oBackdrop = NewMaterial("Backdrop");
			oBackdrop.mainTexture = NewTexture("Backdrop");
			GameObject oBackground = SceneKit.Child("Background", oWorld);
			oBackground.transform.position = new Vector3(0f, 2f, 10f);
			oBackground.AddComponent<Renderer>().sharedMaterial = oBackdrop;
			SceneKit.Set(oBackground.AddComponent<SFX_BKGMovement>(), "m_vSpeed", new Vector2(0.05f, 0f));

			GameObject oFireflies = SceneKit.Child("Fireflies", oWorld);
			oFireflies.AddComponent<ParticleSystem>();
			oFireflies.AddComponent<Renderer>();
			SceneKit.Set(oFireflies.AddComponent<SFX_StateSwitch>(), "m_mHumanMat", NewMaterial("Firefly_Human"),
				"m_mGodMat", NewMaterial("Firefly_God"), "m_cHumanCol", Color.yellow, "m_cGodCol", Color.cyan, "m_kKeeper", oKeeper);

			GameObject oHumanLights = SceneKit.Child("HumanLights", oWorld);
			GameObject oGodLights = SceneKit.Child("GodLights", oWorld);
			SceneKit.Set(SceneKit.Add<LightmapLoader>("LightmapLoader", oWorld),
				"m_oHumanLights", oHumanLights, "m_oGodLights", oGodLights,
				"m_atxtHumanLightMaps", new Texture2D[] { NewTexture("Lightmap_Human") },
				"m_atxtGodLightMaps", new Texture2D[] { NewTexture("Lightmap_God") },
				"m_cHumanAmbientColor", new Color(0.5f, 0.45f, 0.4f, 1f), "m_fHumanAmbientIntesity", 1f,
				"m_cGodAmbientColor", new Color(0.2f, 0.3f, 0.6f, 1f), "m_fGodAmbientIntesity", 1.5f);
		}

		/// <summary>
		/// Statistics with the moon and boss of the scene (if any), the skate park and the fall-from-height area; the
		/// tramp's death, its portal trips and the rain over the mill count in it.
		/// </summary>
		private static void BuildStatistics(GameObject oWorld, LayerMask lmTramp)
		{
			GameObject oSkatePark = SceneKit.Child("SkatePark", oWorld);
			oSkatePark.transform.position = new Vector3(89f, 0f, 0f);
			BoxCollider oSkateArea = oSkatePark.AddComponent<BoxCollider>();
			oSkateArea.size = new Vector3(10f, 2f, 6f);
			oSkateArea.isTrigger = true;

			Statistics oStatistics = SceneKit.Add<Statistics>("Statistics", oWorld);
			SceneKit.Set(oStatistics, "m_oMoon", Object.FindObjectOfType<Moon>(), "m_oFinalBoss", Object.FindObjectOfType<FinalBoss>(),
				"m_oSkatePArkWalkCollider", oSkateArea, "m_lmTrampLayer", lmTramp);
			SceneKit.Set(Object.FindObjectOfType<TBR.CharStateTrampWalk>(), "m_oStats", oStatistics);
			SceneKit.Set(Object.FindObjectOfType<TBR.CharStateTrampPortal>(), "m_oStats", oStatistics);
			SceneKit.Set(Object.FindObjectOfType<TBR.FSMTrampController>(), "m_oStats", oStatistics);
			SceneKit.Set(Object.FindObjectOfType<RainMillMove>(), "m_oStats", oStatistics);
			SceneKit.Set(Object.FindObjectOfType<LevelEnd>(), "m_oStats", oStatistics);

			// Above the sand landing below the highest step: only a fall from there goes through it.
			GameObject oFallArea = SceneKit.Child("FallFromHeightArea", oWorld);
			oFallArea.transform.position = new Vector3(56.5f, 3.5f, 0f);
			BoxCollider oFallBox = oFallArea.AddComponent<BoxCollider>();
			oFallBox.isTrigger = true;
			oFallBox.size = new Vector3(3f, 1f, 4f);
			SceneKit.Set(oFallArea.AddComponent<StatsHeightAchiArea>(), "m_oStats", oStatistics, "m_lmTrampLayer", lmTramp);
		}

		/// <summary>
		/// The debug overlay (shown with X): its canvas with the log text, the button that shows or hides the text
		/// and the one that clears the statistics and achievements. The main menu has one too.
		/// </summary>
		internal static DebugGUI BuildDebugGUI(GameObject oRoot)
		{
			GameObject oCanvas = SceneKit.Panel("DebugCanvas", oRoot, true);
			DebugGUI oDebugGUI = SceneKit.Add<DebugGUI>("DebugGUI", oRoot);
			Button oDebugButton = SceneKit.Button("DebugButton", oCanvas, oDebugGUI.ShowOrHideDebugText);
			SceneKit.Button("ClearStatsButton", oCanvas, oDebugGUI.ClearStatsAndAchievements);
			SceneKit.Set(oDebugGUI, "m_oCanvas", oCanvas, "m_oDebugButton", oDebugButton.GetComponent<Image>(),
				"m_oDebugButtonText", SceneKit.Text("DebugButtonText", oDebugButton.gameObject),
				"m_oDebugText", SceneKit.Text("DebugText", oCanvas),
				"m_oFirstButton", oDebugButton.gameObject.AddComponent<GUI_ButtonNavigation>());
			return oDebugGUI;
		}

		private static Material NewMaterial(string sName)
		{
			Material oMaterial = new Material(Shader.Find("Standard"));
			oMaterial.name = sName;
			return oMaterial;
		}

		private static Texture2D NewTexture(string sName)
		{
			Texture2D oTexture = new Texture2D(256, 256);
			oTexture.name = sName;
			return oTexture;
		}
		#endregion
	}
}
