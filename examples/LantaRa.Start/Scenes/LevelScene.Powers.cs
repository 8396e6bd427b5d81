// The god-state powers' objects of a level: the sun and its ray, the moon and its platform, the clouds and
// the sluice, the rock slabs, the earth rotation, the puzzle they make and the cursor. Positions are in world units; the camera looks
// along +z at the plane z = 0, where the ray, the clouds and the slabs move.
using System.Collections.Generic;
using LantaRa.InputSystem;
using UnityEngine;
using UnityEngine.EventSystems;

namespace LantaRa.Start
{
	public static partial class LevelScene
	{
		#region Constants
		public const int mk_iSunLayer = 20;
		public const int mk_iCloudLayer = 21;
		public const int mk_iRiftLayer = 22;

		/// <summary>
		/// What the sun's ray hits and bounces off (mirrors, reactive elements); it also hides the sun and the moon.
		/// </summary>
		public const int mk_iRayLayer = 23;
		#endregion

		#region Methods
		static partial void BuildPowers(GameObject oRoot)
		{
			Keeper oKeeper = Object.FindObjectOfType<Keeper>();
			GameObject oPowers = SceneKit.Child("Powers", oRoot);

			// The sun and the slabs measure the view at their Start: the camera stands where it follows the tramp.
			oKeeper.CameraManager.ForceCameraPosition(oKeeper.TrampTransform.position);
			CursorManager oCursorManager = BuildCursorManager(oPowers);

			// The celestial power comes before the sun: its god-state start shows the sun before the sun's own start.
			CelestialPower oCelestialPower = Keep(SceneKit.Add<CelestialPower>("CelestialPower", oPowers), oKeeper);
			Sun oSun = BuildSun(oPowers, oKeeper, oCursorManager);
			SceneKit.Set(oCursorManager, "m_oSun", oSun);
			Moon oMoon = BuildMoon(oPowers, oKeeper, oCursorManager);
			SceneKit.Set(oCelestialPower, "m_ePower", EPower.CELESTIAL, "m_oSun", oSun, "m_oSunSelectable", oSun.GetComponent<SunSelectable>(),
				"m_oMoon", oMoon, "m_oSunMoonSwitchSelectable", Object.FindObjectOfType<SunMoonSwitchSelectable>(),
				"m_oSunRotateSelectable", GameObject.Find("SunRotate").GetComponent<IngameUISelectable>(), "m_lmCelestialLayer", (LayerMask)(1 << mk_iSunLayer));
			BuildRain(oPowers, oKeeper, oSun);
			RiftPower oRiftPower = BuildRift(oPowers, oKeeper, oSun, oCursorManager);
			EarthRotatePower oEarthRotatePower = BuildEarthRotation(oPowers, oKeeper, oSun);

			SceneKit.Set(oKeeper.GPManager, "m_oEarthRotatePower", oEarthRotatePower, "m_oRiftPower", oRiftPower);
			BuildPuzzle(oPowers, oKeeper, oEarthRotatePower);
			NewMaskInput oMaskInput = Object.FindObjectOfType<NewMaskInput>();
			TrampCursorSelect oTrampCursor = oMaskInput.gameObject.AddComponent<TrampCursorSelect>();
			SceneKit.Set(oTrampCursor, "m_oMaskInput", oMaskInput, "m_oCursorManager", oCursorManager, "m_eToolTipKey", LocalizationKey.LOC_TIP_MASK);
			BuildPointerEvents(oKeeper, oCursorManager, oTrampCursor);
		}

		/// <summary>
		/// The camera's physics raycaster (all layers but Ignore Raycast), so that the pointer's enter, exit, down and up on the sun, the moon, the
		/// slabs and the tramp reach their cursors; a cursor on each button of the HUD, the pause menu and the map, the
		/// HUD's with their tooltips.
		/// </summary>
		private static void BuildPointerEvents(Keeper oKeeper, CursorManager oCursorManager, TrampCursorSelect oTrampCursor)
		{
			SceneKit.Set(oKeeper.CameraManager.gameObject.AddComponent<PhysicsRaycaster>(), "m_EventMask", (LayerMask)Physics.DefaultRaycastLayers);
			SceneKit.CursorEvents(oKeeper.TrampTransform.gameObject, oTrampCursor);
			foreach (CursorSelect oCursor in Object.FindObjectsOfType<CursorSelect>())
			{
				if (oCursor != oTrampCursor)
				{
					SceneKit.CursorEvents(oCursor.gameObject, oCursor);
				}
			}
			SceneKit.Set(Object.FindObjectOfType<SunCursorSelect>(), "m_eToolTipKey", LocalizationKey.LOC_TIP_SUN);
			SceneKit.Set(Object.FindObjectOfType<MoonCursorSelect>(), "m_eToolTipKey", LocalizationKey.LOC_TIP_MOON);
			foreach (RiftCursorSelect oRiftCursor in Object.FindObjectsOfType<RiftCursorSelect>())
			{
				SceneKit.Set(oRiftCursor, "m_eToolTipKey", LocalizationKey.LOC_TIP_RIFT);
			}

			Dictionary<string, LocalizationKey> oToolTips = new Dictionary<string, LocalizationKey>
			{
				{ "PauseButton", LocalizationKey.LOC_TIP_PAUSE }, { "MapButton", LocalizationKey.LOC_TIP_MAP },
				{ "PuzzleResetButton", LocalizationKey.LOC_TIP_PUZZLERESET }
			};
			foreach (UnityEngine.UI.Button oButton in Object.FindObjectOfType<GUI_IngameMenu>().transform.parent.Find("IngameMenuCanvas").GetComponentsInChildren<UnityEngine.UI.Button>(true))
			{
				LocalizationKey eToolTip;
				oToolTips.TryGetValue(oButton.name, out eToolTip);
				SceneKit.Set(oButton.gameObject.AddComponent<CursorSelect>(), "m_oCursorManager", oCursorManager, "m_eToolTipKey", eToolTip);
			}
		}

		/// <summary>
		/// The hardware cursor's textures for default, over, drag and the sun's target, and the fake cursor's sprites.
		/// </summary>
		private static CursorManager BuildCursorManager(GameObject oPowers)
		{
			CursorManager oCursorManager = SceneKit.Add<CursorManager>("CursorManager", oPowers);
			CursorData oCursorData = oCursorManager.gameObject.AddComponent<CursorData>();
			SceneKit.Set(oCursorData, "m_aoCursorImages", new Sprite[] { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() });
			SceneKit.Set(oCursorManager, "m_oCursorData", oCursorData,
				"m_txtDefault", Texture("cursor_default"), "m_txtOver", Texture("cursor_over"),
				"m_txtDrag", Texture("cursor_drag"), "m_txtTarget", Texture("cursor_target"),
				"m_oInputManager", Object.FindObjectOfType<InputManager>(),
				"m_oMaskManager", Object.FindObjectOfType<MaskManager>(),
				"m_oGUI_Options", Object.FindObjectOfType<GUI_Options>());
			return oCursorManager;
		}

		/// <summary>
		/// The sun (dragged within the band between its limits, aimed up to 60 degrees), its ray, a mirror that sends
		/// the ray right onto a reactive element, a rock that covers the sun, a target for the gamepad and the gamepad's
		/// aiming cursor.
		/// </summary>
		private static Sun BuildSun(GameObject oPowers, Keeper oKeeper, CursorManager oCursorManager)
		{
			GameObject oSunObject = Place(SceneKit.Child("Sun", oPowers), new Vector3(-3f, 3.5f, 0f));
			oSunObject.layer = mk_iSunLayer;
			oSunObject.AddComponent<SphereCollider>();
			Sun oSun = Keep(oSunObject.AddComponent<Sun>(), oKeeper);
			Transform trReference = SceneKit.Child("SunRayReference", oSunObject).transform;

			SunRay oSunRay = Keep(SceneKit.Add<SunRay>("SunRay", oSunObject), oKeeper);
			SceneKit.Set(oSunRay, "m_oSun", oSun, "m_iSunLayer", (LayerMask)(1 << mk_iSunLayer),
				"m_oSunRayReferencePoint", trReference, "m_oRayGraphic", Graphic("RayGraphic", oSunRay.gameObject).gameObject,
				"m_lmRayCollisionLayerMask", (LayerMask)(1 << mk_iRayLayer),
				"m_oBaseRayParticle", Fx("RayBaseFX", oSunRay.gameObject), "m_oEndRayParticle", Fx("RayEndFX", oSunRay.gameObject));
			foreach (string sSound in new[] { "sfx_powers_celestial_ray_still", "sfx_powers_celestial_ray_move", "sfx_powers_celestial_ray_loop" })
			{
				SoundGroup(sSound);
			}

			SceneKit.Set(oSun, "m_iSunLayer", (LayerMask)(1 << mk_iSunLayer), "m_fMaxRotation", 60f, "m_oSunRay", oSunRay,
				"m_oMaxLimitY", Place(SceneKit.Child("SunLimitMaxY", oPowers), new Vector3(0f, 6f, 0f)),
				"m_oMinLimitY", Place(SceneKit.Child("SunLimitMinY", oPowers), new Vector3(0f, 0.5f, 0f)),
				"m_oGodSFX", Fx("SunGodFX", oSunObject), "m_oGodSFX_SmallScreen", Fx("SunGodFXSmall", oSunObject),
				"m_oSunSFX", Fx("SunFX", oSunObject), "m_oActiveSunSFX", Fx("SunActiveFX", oSunObject));

			SceneKit.Set(Keep(oSunObject.AddComponent<SunSelectable>(), oKeeper), "m_oSun", oSun,
				"m_oSelectionRenderer", Selection("SunSelection", oSunObject), "m_lmRayCollisionLayerMask", (LayerMask)(1 << mk_iRayLayer));
			SceneKit.Set(oSunObject.AddComponent<SunCursorSelect>(), "m_oSun", oSun, "m_oCursorManager", oCursorManager);

			// The ray leaves the sun downwards, meets the mirror at (-3, 1) and goes right onto the stone at (2, 1.5).
			GameObject oMirror = Block("SunMirror", oPowers, new Vector3(-3f, 1f, 0f), mk_iRayLayer);
			Transform trReflection = Place(SceneKit.Child("Reflection", oMirror), oMirror.transform.position).transform;
			trReflection.rotation = Quaternion.Euler(0f, 0f, 90f);
			SceneKit.Set(oMirror.AddComponent<SunReflectionSurface>(), "m_trReflection", trReflection, "m_oReflectionEffect", Fx("MirrorFX", oMirror));
			Block("SunStone", oPowers, new Vector3(2f, 1.5f, 0f), mk_iRayLayer).AddComponent<SunReactiveElement>();
			// A rock in the sky left of the sun, on the ray's layer: the sun dragged behind it is covered.
			Block("SunCover", oPowers, new Vector3(-5f, 3.5f, 0f), mk_iRayLayer);

			SunCursorTarget oCursorTarget = Keep(SceneKit.Add<SunCursorTarget>("SunCursorTarget", oPowers), oKeeper);
			SceneKit.Set(oCursorTarget, "m_oSun", oSun, "m_vJoyPadCursorSpeed", new Vector3(10f, 10f, 0f),
				"m_crvJoypadCursorsSpeedX", AnimationCurve.Linear(-1f, -1f, 1f, 1f), "m_crvJoypadCursorsSpeedY", AnimationCurve.Linear(-1f, -1f, 1f, 1f),
				"m_oJoystickInputController", Object.FindObjectOfType<JoystickInputController>());

			// The target rides on the gamepad's cursor, with its blank art: in view, it joins the pad's navigation.
			GameObject oTarget = SceneKit.Child("SunTarget", oCursorTarget.gameObject);
			oTarget.AddComponent<Renderer>();
			SceneKit.Set(Keep(oTarget.AddComponent<SunTarget>(), oKeeper), "m_oSun", oSun, "m_oSelectionRenderer", Selection("SunTargetSelection", oTarget));

			// The sun/moon switch, placed by its Start in the screen's bottom-right corner.
			GameObject oSwitch = Block("SunMoonSwitch", oPowers, Vector3.zero, mk_iSunLayer);
			SceneKit.Set(Keep(oSwitch.AddComponent<SunMoonSwitchSelectable>(), oKeeper), "m_oSun", oSun,
				"m_oSelectionRenderer", Selection("SunMoonSwitchSelection", oSwitch));

			// The god HUD's button, always shown: rotate mode, where a press fires the ray. It stands at the screen's top
			// right, off the HUD's other buttons; the pad selects it in god state.
			UnityEngine.UI.Button oRotate = SceneKit.Button("SunRotate", GameObject.Find("IngameMenuCanvas"), oSun.SunRotate);
			oRotate.transform.position = new Vector3(Screen.width - 160f, Screen.height - 40f, 0f);
			Keep(oRotate.gameObject.AddComponent<IngameUISelectable>(), oKeeper);
			return oSun;
		}

		/// <summary>
		/// The moon (named "Moon", hidden at first), its gamepad selectable, the moon platform with an effect and an
		/// arrow per phase, and a light seen only with the sun.
		/// </summary>
		private static Moon BuildMoon(GameObject oPowers, Keeper oKeeper, CursorManager oCursorManager)
		{
			GameObject oMoonObject = Block("Moon", oPowers, new Vector3(4f, 3.5f, 0f), mk_iSunLayer);
			Moon oMoon = oMoonObject.AddComponent<Moon>();
			SceneKit.Set(Keep(oMoonObject.AddComponent<MoonSelectable>(), oKeeper), "m_oMoon", oMoon,
				"m_oSelectionRenderer", Selection("MoonSelection", oMoonObject), "m_lmRayCollisionLayerMask", (LayerMask)(1 << mk_iRayLayer));
			SceneKit.Set(oMoonObject.AddComponent<MoonCursorSelect>(), "m_oMoon", oMoon, "m_oCursorManager", oCursorManager);

			GameObject oPlatform = Place(SceneKit.Child("MoonPlatform", oPowers), new Vector3(6f, -2f, 0f));
			List<object> aoFields = new List<object> { "m_oBaseSFX", Fx("MoonBaseFX", oPlatform), "m_oActivationSFX", Fx("MoonActivationFX", oPlatform) };
			string[] asPhases = { "New", "Waxing", "Full", "Waning" };
			for (int i = 0; i < asPhases.Length; i++)
			{
				ParticleSystem oPhase = Fx(asPhases[i] + "MoonFX", oPlatform);
				oPhase.transform.position = new Vector3(5f + i, -2f, 0f);
				aoFields.AddRange(new object[] { "m_o" + asPhases[i] + "MoonSFX", oPhase, "m_o" + asPhases[i] + "MoonArrowSFX", Fx(asPhases[i] + "MoonArrowFX", oPlatform) });
			}
			SceneKit.Set(Keep(oPlatform.AddComponent<SFX_MoonPlatform>(), oKeeper), aoFields.ToArray());

			GameObject oDaylight = SceneKit.Child("Daylight", oPowers);
			oDaylight.AddComponent<Renderer>();
			SceneKit.Set(Keep(oDaylight.AddComponent<HideInGodState>(), oKeeper), "m_aoObjectsToHide", new GameObject[0],
				"m_oMoon", oMoon, "m_bVisibleOnlyWithSun", true);
			return oMoon;
		}

		/// <summary>
		/// Two clouds (two make rain over the mill), the mill under them once they are dragged right, and the sluice
		/// between the mill's two pools (the right one higher).
		/// </summary>
		private static void BuildRain(GameObject oPowers, Keeper oKeeper, Sun oSun)
		{
			RainPower oRainPower = Keep(SceneKit.Add<RainPower>("RainPower", oPowers), oKeeper);
			SceneKit.Set(oRainPower, "m_ePower", EPower.RAIN, "m_iCloudLayer", (LayerMask)(1 << mk_iCloudLayer), "m_oSun", oSun,
				"m_fMinDistanceForEffect", 1.5f, "m_iNumCloudForRain", 2, "m_iNumCloudForStorm", 3, "m_iNumCloudForThunderStorm", 4);

			Cloud[] aoClouds = new Cloud[2];
			for (int i = 0; i < aoClouds.Length; i++)
			{
				GameObject oCloud = Block("Cloud" + (i + 1), oPowers, new Vector3(-8f + 1.5f * i, 4.5f, 0f), mk_iCloudLayer);
				aoClouds[i] = oCloud.AddComponent<Cloud>();
				// The cloud's blank art, which the camera sees: its selectable joins the pad's navigation while it is seen.
				oCloud.AddComponent<Renderer>();
				SceneKit.Set(Keep(oCloud.AddComponent<CloudSelectable>(), oKeeper), "m_oMyCloud", aoClouds[i], "m_oRainPower", oRainPower,
					"m_oSelectionRenderer", Selection("Cloud" + (i + 1) + "Selection", oCloud));
			}

			RainMillMove oMill = Place(SceneKit.Child("RainMill", oPowers), new Vector3(7f, 1f, 0f)).AddComponent<RainMillMove>();
			SceneKit.Set(oMill, "m_oRainPower", oRainPower, "m_aoClouds", aoClouds);

			GFWaterSimply oLeftPool = Place(SceneKit.Child("LeftPool", oPowers), new Vector3(5f, -6f, 0f)).AddComponent<GFWaterSimply>();
			GFWaterSimply oRightPool = Place(SceneKit.Child("RightPool", oPowers), new Vector3(9f, -2f, 0f)).AddComponent<GFWaterSimply>();
			SceneKit.Set(SceneKit.Add<Sluice>("Sluice", oPowers), "m_oLeftPool", oLeftPool, "m_oRightPool", oRightPool, "m_oRainMill", oMill,
				"m_fLeftIncreasePerSecond", 0.5f, "m_fRightDecreasePerSecond", 0.5f);
		}

		/// <summary>
		/// Two rock slabs of one group: the first moves up to 3 right and stops at the wall it meets, and goes back on
		/// a respawn unless the level's spawn point fired; the second moves up to 2 up, into the trigger of a
		/// breaking rift, which then drops its rock (at x -6) onto the shatter rock below it (LevelScene.World) and shows
		/// the climbing hold. All within the camera's view from the level's start. A moving slab rumbles.
		/// </summary>
		private static RiftPower BuildRift(GameObject oPowers, Keeper oKeeper, Sun oSun, CursorManager oCursorManager)
		{
			RiftPower oRiftPower = Keep(SceneKit.Add<RiftPower>("RiftPower", oPowers), oKeeper);
			SceneKit.Set(oRiftPower, "m_ePower", EPower.RIFT, "m_iRiftLayer", (LayerMask)(1 << mk_iRiftLayer), "m_oSun", oSun);

			Rift oRift1 = Slab("Rift1", oPowers, oKeeper, new Vector3(-2f, -3f, 0f), new Vector2(3f, 0f), oRiftPower, oCursorManager, oSun);
			Rift oRift2 = Slab("Rift2", oPowers, oKeeper, new Vector3(-8f, -4.5f, 0f), new Vector2(0f, 2f), oRiftPower, oCursorManager, oSun);
			SceneKit.Set(SceneKit.Add<RiftGroup>("RiftGroup", oPowers), "m_aoRiftToCheck", new Rift[] { oRift1, oRift2 });
			// The rumble loops while a slab moves; Rift fades it out when the slab stops.
			SoundGroup("sfx_powers_earthquake_rift_small").loop = true;

			// The first slab's contact, a little larger than the slab, feels the wall (default layer).
			GameObject oContact = SceneKit.Child("Rift1Contact", oRift1.gameObject);
			BoxCollider oContactBox = oContact.AddComponent<BoxCollider>();
			oContactBox.isTrigger = true;
			oContactBox.size = new Vector3(1.1f, 1.1f, 1.1f);
			CollidedWithColliders oCollided = oContact.AddComponent<CollidedWithColliders>();
			SceneKit.Set(oCollided, "m_lmColliders", (LayerMask)(1 << 0));
			SceneKit.Set(oRift1, "m_oCollidedWithColliders", oCollided, "m_bStopAtCollisionWithMax", true, "m_bRestoreOnPlayerRespawn", true);
			Block("RiftWall", oPowers, new Vector3(0.5f, -3f, 0f), 0);

			BasedOnSpawnPoint oBased = Keep(SceneKit.Add<BasedOnSpawnPoint>("Rift1SpawnState", oPowers), oKeeper);
			SceneKit.Set(oBased, "m_oReferenceSpawnPoint", Object.FindObjectOfType<SpawnPoint>(), "m_aoObjectToDeactivate", new GameObject[0],
				"m_aoObjectToActivate", new GameObject[0], "m_aoObjectsToMove", new Transform[0], "m_avPositionsToAssign", new Vector3[0],
				"m_avRotationToAssign", new Vector3[0], "m_avScaleToAssign", new Vector3[0], "m_aoRiftToDisableResetPosition", new Rift[] { oRift1 });
			SceneKit.Set(oRift1, "m_oBasedOnSpawnPoint", oBased);

			GameObject oBreaking = Place(SceneKit.Child("BreakingRift", oPowers), new Vector3(-8f, -2.2f, 0f));
			GameObject oTrigger = Block("BreakTrigger", oBreaking, oBreaking.transform.position, 0);
			oTrigger.GetComponent<BoxCollider>().isTrigger = true;
			Rigidbody oRock = Block("FallingRock", oBreaking, new Vector3(-6f, -1.6f, 0f), 0).AddComponent<Rigidbody>();
			oRock.isKinematic = true;
			GameObject oHold = SceneKit.Child("ClimbHold", oBreaking);
			SceneKit.Set(Keep(oBreaking.AddComponent<BreakingRift>(), oKeeper), "m_oElementToDrop", oRock, "m_lmRockLayer", (LayerMask)(1 << mk_iRiftLayer),
				"m_oTriggerCollider", oTrigger.GetComponent<BoxCollider>(), "m_aoGrabToActive", new GameObject[] { oHold });
			return oRiftPower;
		}

		/// <summary>
		/// The earth-rotation power turning the world by keys, the right stick and a two-finger twist.
		/// </summary>
		private static EarthRotatePower BuildEarthRotation(GameObject oPowers, Keeper oKeeper, Sun oSun)
		{
			GameObject oObject = SceneKit.Child("EarthRotatePower", oPowers);
			EarthRotatePower oPower = Keep(oObject.AddComponent<EarthRotatePower>(), oKeeper);
			EarthRotateBase[] aoInputs = { Keep(oObject.AddComponent<EarthRotateKey>(), oKeeper), Keep(oObject.AddComponent<EarthRotateStick>(), oKeeper),
				Keep(oObject.AddComponent<EarthRotateTouch>(), oKeeper) };
			SceneKit.Set(oPower, "m_ePower", EPower.EARTHROTATE, "m_trWorld", SceneKit.Child("World", oPowers).transform, "m_aoInputs", aoInputs, "m_oSun", oSun);
			return oPower;
		}

		/// <summary>
		/// The puzzle around the level's start (x -9 to 9), where the powers change the level: the god HUD's reset puts
		/// the slabs, the breaking rift's rock and the world's turn back.
		/// </summary>
		private static void BuildPuzzle(GameObject oPowers, Keeper oKeeper, EarthRotatePower oEarthRotatePower)
		{
			BoxCollider oArea = SceneKit.Add<BoxCollider>("PuzzleArea", oPowers);
			oArea.gameObject.layer = 2; // Ignore Raycast: the pointer and the slabs' contacts pass through it.
			oArea.isTrigger = true;
			oArea.size = new Vector3(18f, 4f, 4f);
			List<BaseComponent> aoParts = new List<BaseComponent>();
			foreach (Rift oRift in oPowers.GetComponentsInChildren<Rift>())
			{
				aoParts.Add(Keep(oRift.gameObject.AddComponent<GameComponentReset>(), oKeeper));
			}
			aoParts.Add(oPowers.GetComponentInChildren<BreakingRift>());
			aoParts.Add(Keep(oPowers.transform.Find("World").gameObject.AddComponent<GameComponentReset>(), oKeeper));
			aoParts.AddRange(oEarthRotatePower.GetComponents<EarthRotateBase>());
			aoParts.Add(oEarthRotatePower);
			PuzzleResetManager.PuzzleData kPuzzle = new PuzzleResetManager.PuzzleData();
			kPuzzle.m_oArea = oArea;
			kPuzzle.m_aoComponents = aoParts.ToArray();
			PuzzleResetManager oPuzzles = SceneKit.Add<PuzzleResetManager>("PuzzleResetManager", oPowers);
			SceneKit.Set(oPuzzles, "m_oKeeper", oKeeper, "m_akPuzzles", new PuzzleResetManager.PuzzleData[] { kPuzzle });
			SceneKit.Set(Object.FindObjectOfType<GUI_IngameMenu>(), "m_oPuzzleManager", oPuzzles);
		}

		/// <summary>
		/// A rock slab: a box on the rift layer that moves within the offset, with its gamepad selectable and cursor.
		/// </summary>
		private static Rift Slab(string sName, GameObject oPowers, Keeper oKeeper, Vector3 v3Position, Vector2 v2Offset, RiftPower oRiftPower,
			CursorManager oCursorManager, Sun oSun)
		{
			GameObject oSlab = Block(sName, oPowers, v3Position, mk_iRiftLayer);
			oSlab.AddComponent<Renderer>();
			Rift oRift = Keep(oSlab.AddComponent<Rift>(), oKeeper);
			SceneKit.Set(oRift, "m_fPositionOffset", v2Offset, "m_fMaxSpeed", 6f, "m_aoRigidbodyToWakeUp", new Rigidbody[0], "m_oSun", oSun);
			SceneKit.Set(Keep(oSlab.AddComponent<RiftSelectable>(), oKeeper), "m_oMyRift", oRift, "m_oSelectionRenderer", Selection(sName + "Selection", oSlab));
			SceneKit.Set(oSlab.AddComponent<RiftCursorSelect>(), "m_oRiftPower", oRiftPower, "m_oCursorManager", oCursorManager);
			return oRift;
		}

		private static T Keep<T>(T oComponent, Keeper oKeeper) where T : BaseComponent
		{
			SceneKit.Set(oComponent, "m_oKeeper", oKeeper);
			return oComponent;
		}

		private static GameObject Place(GameObject oObject, Vector3 v3Position)
		{
			oObject.transform.position = v3Position;
			return oObject;
		}

		/// <summary>
		/// An object with a unit box collider, on the layer.
		/// </summary>
		private static GameObject Block(string sName, GameObject oParent, Vector3 v3Position, int iLayer)
		{
			GameObject oObject = Place(SceneKit.Child(sName, oParent), v3Position);
			oObject.layer = iLayer;
			oObject.AddComponent<BoxCollider>();
			return oObject;
		}

		private static ParticleSystem Fx(string sName, GameObject oParent)
		{
			return SceneKit.Add<ParticleSystem>(sName, oParent);
		}

		/// <summary>
		/// A renderer with its own material (blank art).
		/// </summary>
		private static Renderer Graphic(string sName, GameObject oParent)
		{
			Renderer oRenderer = SceneKit.Add<Renderer>(sName, oParent);
			oRenderer.material = new Material(Shader.Find("Standard"));
			return oRenderer;
		}

		/// <summary>
		/// The highlight of a gamepad selectable, off until the god state shows it.
		/// </summary>
		private static Renderer Selection(string sName, GameObject oParent)
		{
			Renderer oRenderer = Graphic(sName, oParent);
			oRenderer.enabled = false;
			return oRenderer;
		}

		private static Texture2D Texture(string sName)
		{
			Texture2D oTexture = new Texture2D(32, 32);
			oTexture.name = sName;
			return oTexture;
		}
		#endregion
	}
}
