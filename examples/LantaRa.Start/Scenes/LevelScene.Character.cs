// The level scene's character part: the tramp's Animator states, state machine, gravity and input links, and
// what it meets: the ground (rock, a sand pit, a wall), two portals, the final boss with its door, props (boulders, a
// crate, an activate trigger, a skateboard) and grabbable terrain, left of the tramp's start (x 0 to -27); props off
// the path stand at z 2 to 3. On the right, along the level flow's path: the masks, and past it a pit and steps.
using DarkTonic.MasterAudio;
using TBR;
using UnityEngine;

namespace LantaRa.Start
{
	public static partial class LevelScene
	{
		#region Character
		private const int mk_iGroundLayer = 9;
		private const int mk_iPortalLayer = 10;

		static partial void BuildCharacter(GameObject oRoot)
		{
			Keeper oKeeper = Object.FindObjectOfType<Keeper>();
			GameObject oTramp = oKeeper.TrampTransform.gameObject;
			FSMTrampController oController = oTramp.GetComponent<FSMTrampController>();
			TrampPlayerInput oPlayerInput = oTramp.GetComponent<TrampPlayerInput>();
			GameObject oWorld = SceneKit.Child("CharacterWorld", oRoot);
			LayerMask lmGround = 1 << mk_iGroundLayer;
			LayerMask lmTramp = 1 << oTramp.layer;

			// The ground: rock from x -18 on, a sand pit left of it, a wall at its end. Past the spawn point (x 10) a pit
			// (x 44 to 46) that a side jump clears, then steps of 1.5 m up to 4.5 m and a sand landing below them; past
			// it (from x 58) rock with dips of 1.5 m, each 2 m wide and jumped out of: wood, crystal, grass and, at x 80
			// to 82, the world part's water.
			Solid("Ground", oWorld, new Vector3(13f, -0.5f, 0f), new Vector3(62f, 1f, 10f), "Rock");
			Solid("GroundPastPit", oWorld, new Vector3(50.5f, -0.5f, 0f), new Vector3(9f, 1f, 10f), "Rock");
			for (int i = 0; i < 3; i++)
			{
				float fTop = 1.5f * (i + 1);
				Solid("Step_" + i, oWorld, new Vector3(52.5f + i, fTop / 2f, 0f), new Vector3(1f, fTop, 10f), "Rock");
			}
			Solid("SandLanding", oWorld, new Vector3(56.5f, -1.7f, 0f), new Vector3(3f, 1f, 10f), "Sand");
			Solid("GroundPastLanding", oWorld, new Vector3(60f, -0.5f, 0f), new Vector3(4f, 1f, 10f), "Rock");
			string[] asDips = { "Wood", "Crystal", "Grass" };
			for (int i = 0; i < asDips.Length; i++)
			{
				Solid(asDips[i] + "Dip", oWorld, new Vector3(63f + 6f * i, -2f, 0f), new Vector3(2f, 1f, 10f), asDips[i]);
				Solid("GroundPast" + asDips[i], oWorld, new Vector3(66f + 6f * i, -0.5f, 0f), new Vector3(4f, 1f, 10f), "Rock");
			}
			Solid("GroundPastWater", oWorld, new Vector3(141f, -0.5f, 0f), new Vector3(118f, 1f, 10f), "Rock");
			Solid("SandPit", oWorld, new Vector3(-22f, -0.5f, 0f), new Vector3(8f, 1f, 10f), "Sand");
			Solid("Wall", oWorld, new Vector3(-26.5f, 2.5f, 0f), new Vector3(1f, 5f, 4f), "Rock");
			MasterAudio oAudio = Object.FindObjectOfType<MasterAudio>();
			foreach (string sGround in new string[] { "sand", "rock", "wood", "crystal", "grass", "water_deep" })
			{
				Sound(oAudio, "sfx_char_land_" + sGround);
				Sound(oAudio, "sfx_char_land_" + sGround + "_high");
			}

			// The tramp's body (the level flow may have given it one), gravity, turning and portal sensor.
			SphereCollider oBody = oTramp.GetComponent<SphereCollider>();
			if (oBody == null)
			{
				oBody = oTramp.AddComponent<SphereCollider>();
			}
			oBody.center = new Vector3(0f, 0.5f, 0f);
			CharGravity oGravity = oTramp.AddComponent<CharGravity>();
			SceneKit.Set(oGravity, "m_oCharTransform", oTramp.transform, "m_lmGroundLayer", lmGround);
			CharRotation oRotation = oTramp.AddComponent<CharRotation>();
			SceneKit.Set(oRotation, "m_oCharTransform", oTramp.transform);
			GameObject oSensor = SceneKit.Child("PortalTrigger", oTramp);
			oSensor.layer = oTramp.layer;
			BoxCollider oSensorBox = oSensor.AddComponent<BoxCollider>();
			oSensorBox.isTrigger = true;
			oSensorBox.center = new Vector3(0f, 1f, 0f);
			oSensorBox.size = new Vector3(2f, 2f, 1f);
			TriggeredByLayer oPortalTrigger = oSensor.AddComponent<TriggeredByLayer>();
			SceneKit.Set(oKeeper.CameraManager, "m_oTrampTransform", oTramp.transform);

			// Two portals leading to each other.
			Portal oPortalA = PortalAt("PortalA", oWorld, -6f);
			Portal oPortalB = PortalAt("PortalB", oWorld, -14f);
			SceneKit.Set(oPortalA, "m_oDestinationPortal", oPortalB);
			SceneKit.Set(oPortalB, "m_oDestinationPortal", oPortalA);
			PortalsManager oPortals = SceneKit.Add<PortalsManager>("PortalsManager", oWorld);
			SceneKit.Set(oPortals, "m_aoPortals", new Portal[] { oPortalA, oPortalB });

			// The walk state.
			CharStateTrampWalk oWalk = oTramp.AddComponent<CharStateTrampWalk>();
			SceneKit.Set(oWalk, "m_oCharGravity", oGravity, "m_lmObstacleLayer", lmGround, "m_oPortalManager", oPortals,
				"m_oPlayerInput", oPlayerInput, "m_oPortalTrigger", oPortalTrigger, "m_lmPortalLayer", (LayerMask)(1 << mk_iPortalLayer));

			// The final boss: beaten, the tramp walks to x -2, then through the door along the path into the depth.
			Transform[] aoPath = new Transform[3];
			for (int i = 0; i < aoPath.Length; i++)
			{
				aoPath[i] = SceneKit.Child("FinalPath_" + i, oWorld).transform;
				aoPath[i].position = new Vector3(-2f - i, 0f, 2f * i);
			}
			GameObject oDoor = SceneKit.Child("FinalBossDoor", oWorld);
			oDoor.transform.position = new Vector3(-4f, 0f, 4f);
			FinalBoss_Animation oBossAnimation = oDoor.AddComponent<FinalBoss_Animation>();
			SceneKit.Set(oBossAnimation, "m_oAnimator", oDoor.AddComponent<Animator>());
			GameObject oEndFX = SceneKit.Child("FX_EndGame", oDoor);
			SceneKit.Set(oEndFX.AddComponent<Animation>(), "m_oClip", AnimClip("FX_EndGame", 2f));
			oEndFX.SetActive(false);
			ActivateAndPlayObjFXAnim oEndFXPlayer = oDoor.AddComponent<ActivateAndPlayObjFXAnim>();
			SceneKit.Set(oEndFXPlayer, "m_oFXObject", oEndFX);
			CharGoToFinalWinCinematicAction oFinalAction = oTramp.AddComponent<CharGoToFinalWinCinematicAction>();
			SceneKit.Set(oFinalAction, "m_oGameManager", Object.FindObjectOfType<GameManager>());
			CharStateWalkThroughFinalDoor oDoorState = oTramp.AddComponent<CharStateWalkThroughFinalDoor>();
			SceneKit.Set(oDoorState, "m_oCharRotation", oRotation, "m_oCharGoToFinalWinCinematicAction", oFinalAction,
				"m_oFinalBoss_Animation", oBossAnimation, "m_oFX_EndGame", oEndFXPlayer, "m_aoPathPoints", aoPath);
			Sound(oAudio, "sfx_final_door");
			SceneKit.Set(oDoorState, "m_sSound", "sfx_final_door", "m_fDelayTime", 1f);

			// The boss stands in front of the door, where the sun aimed down-left from above the start can reach it
			// with its ray; hit, it is beaten (its sun reaction, as set in the Inspector).
			GameObject oBoss = SceneKit.Child("FinalBoss", oWorld);
			oBoss.transform.position = new Vector3(-5f, 1f, 0f);
			oBoss.layer = mk_iRayLayer;
			oBoss.AddComponent<BoxCollider>();
			FinalBoss oFinalBoss = oBoss.AddComponent<FinalBoss>();
			SceneKit.Set(oFinalBoss, "m_oTrampController", oController, "m_oFinalWinPoint", aoPath[0]);
			UnityEngine.Events.UnityEvent oOnHitBySun = new UnityEngine.Events.UnityEvent();
			oOnHitBySun.AddListener(oFinalBoss.Defeat);
			SceneKit.Set(oBoss.AddComponent<SunReactiveElement>(), "m_oOnHitBySun", oOnHitBySun);

			// The idle, power and portal states.
			CharStateTrampIdle oIdle = oTramp.AddComponent<CharStateTrampIdle>();
			SceneKit.Set(oIdle, "m_oCharGravity", oGravity);
			CharStateTrampPowerUnlock oPowerState = oTramp.AddComponent<CharStateTrampPowerUnlock>();
			CharStateTrampPortal oPortalState = oTramp.AddComponent<CharStateTrampPortal>();
			CharStateTrampKeyInteraction oKeyState = oTramp.AddComponent<CharStateTrampKeyInteraction>();

			// The Animator's states (as its controller asset holds them), standing first.
			Animator oAnimator = oTramp.AddComponent<Animator>();
			oAnimator.AddControllerState("Idle", Mecanim("CharIdle"));
			oAnimator.AddControllerState("Walk", Mecanim("CharWalk"));
			oAnimator.AddControllerState("PowerUnlock", Mecanim("CharPowerUnlock"));
			oAnimator.AddControllerState("PortalIn", Mecanim("CharPortalIn"));
			oAnimator.AddControllerState("WalkThroughFinalDoor", Mecanim("CharWalkThroughFinalDoor"));
			oAnimator.AddControllerState("KeyInteraction", Mecanim("CharKeyInteraction"));
			oAnimator.AddControllerTransition("Idle", "IdleToWalk", "Walk");
			oAnimator.AddControllerTransition("Walk", "WalkToIdle", "Idle");
			oAnimator.AddControllerTransition("Walk", "PAFromWalk", "PowerUnlock");
			oAnimator.AddControllerTransition("PowerUnlock", "WalkFromPA", "Walk");
			oAnimator.AddControllerTransition("Walk", "PortalInFromWalk", "PortalIn");
			oAnimator.AddControllerTransition("PortalIn", "WalkFromPortal", "Walk");
			oAnimator.AddControllerTransition("Walk", "WalkToFinalWin", "WalkThroughFinalDoor");
			oAnimator.AddControllerTransition("Walk", "KeyInteraction", "KeyInteraction");
			oAnimator.AddControllerTransition("KeyInteraction", "WalkFromKey", "Walk");
			SceneKit.Set(oController, "m_oAnimator", oAnimator, "m_aoStates", new FSMCharState[] { oIdle, oWalk, oPowerState, oPortalState, oDoorState, oKeyState },
				"m_oCharTransform", oTramp.transform, "m_fKillHeight", -10f);

			// The level's masks along the way, one per power.
			EPower[] aePowers = { EPower.CELESTIAL, EPower.RIFT, EPower.EARTHROTATE, EPower.RAIN };
			float[] afMaskX = { 8f, 12f, 17f, 26f };
			for (int i = 0; i < aePowers.Length; i++)
			{
				SceneKit.Set(Trigger<PowerUnlock>("Mask_" + aePowers[i], oWorld, afMaskX[i]), "m_ePower", aePowers[i]);
			}

			// The input's stick curve, the hints of each input type (the first ones until the level's spawn point; the
			// pause menu's map button for the pad only, touch has the HUD's) and the mask.
			BasedOnSpawnPoint oTutorial = SceneKit.Add<BasedOnSpawnPoint>("TutorialProgression", oWorld);
			SceneKit.Set(oTutorial, "m_oReferenceSpawnPoint", Object.FindObjectOfType<SpawnPoint>(),
				"m_aoObjectToDeactivate", new GameObject[0], "m_aoObjectToActivate", new GameObject[0],
				"m_aoObjectsToMove", new Transform[0], "m_avPositionsToAssign", new Vector3[0], "m_avRotationToAssign", new Vector3[0],
				"m_avScaleToAssign", new Vector3[0], "m_aoRiftToDisableResetPosition", new Rift[0]);
			TriggerFXByTramp oHintFX = SceneKit.Add<TriggerFXByTramp>("TrampHintFX", oTramp);
			ParticleSystem oHintParticles = oHintFX.gameObject.AddComponent<ParticleSystem>();
			oHintParticles.playOnAwake = false;
			SceneKit.Set(oHintFX, "m_oFX", oHintParticles);
			SceneKit.Set(oPlayerInput, "m_acVSGroundMoveMapping", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)),
				"m_aoTouchTutorialObjects", new GameObject[] { SceneKit.Child("HintMouseKeyboard", oWorld) },
				"m_aoVSTutorialObjects", new GameObject[] { SceneKit.Child("HintGamepad", oWorld) },
				"m_aoOtherTouchTutorialObjects", new GameObject[] { SceneKit.Child("HintMouseKeyboardJump", oWorld) },
				"m_aoOtherVSTutorialObjects", new GameObject[] { SceneKit.Child("HintGamepadJump", oWorld), GameObject.Find("PauseMapButton") },
				"m_oTrampFXSystem", oHintFX, "m_oFirstReferenceProgression", oTutorial);
			SceneKit.Set(Object.FindObjectOfType<NewMaskInput>(), "m_oKeeper", oKeeper, "m_oTrampCollider", oBody);

			// Props: a boulder to climb (put back on respawn), a portal boulder behind the path, a crate, a trigger that
			// shows a sign, a skateboard pushed when the tramp steps on it.
			GameObject oBoulder = Solid("Boulder", oWorld, new Vector3(-10f, 0.5f, 0f), Vector3.one, "Rock");
			oBoulder.AddComponent<Rigidbody>();
			oBoulder.AddComponent<Renderer>();
			SceneKit.Set(oBoulder.AddComponent<Boulder>(), "m_bResetAtRespawn", true);

			GameObject oPortalBoulder = SceneKit.Child("PortalBoulder", oWorld);
			oPortalBoulder.transform.position = new Vector3(-9f, 0.5f, 3f);
			oPortalBoulder.AddComponent<Rigidbody>();
			oPortalBoulder.AddComponent<BoxCollider>();
			SceneKit.Set(oPortalBoulder.AddComponent<Animation>(), "m_oClip", AnimClip("PortalBoulder02", 3f),
				"m_aoClips", new AnimationClip[] { AnimClip("PortalBoulder01", 1.5f) });
			Transform oSnap = SceneKit.Child("PortalBoulderSnap", oWorld).transform;
			oSnap.position = new Vector3(-6f, 0.5f, 3f);
			SceneKit.Set(oPortalBoulder.AddComponent<PortalBoulder>(), "m_aoPossiblePortalSnapPosition", new Transform[] { oSnap },
				"m_aoPortals", new Portal[] { oPortalA });

			GameObject oCrate = SceneKit.Child("Crate", oWorld);
			oCrate.transform.position = new Vector3(-12f, 3f, 3f);
			oCrate.AddComponent<Rigidbody>();
			oCrate.AddComponent<BoxCollider>();
			oCrate.AddComponent<Renderer>();
			oCrate.AddComponent<RigidbodyGravity>();

			BoxCollider oSignArea = SceneKit.Add<BoxCollider>("SignTrigger", oWorld);
			oSignArea.transform.position = new Vector3(-20f, 1f, 0f);
			oSignArea.isTrigger = true;
			GameObject oSign = SceneKit.Child("Sign", oWorld);
			oSign.transform.position = new Vector3(-20f, 3f, 2f);
			oSign.SetActive(false);
			SceneKit.Set(oSignArea.gameObject.AddComponent<ActivateTrigger>(), "m_lmTrampLayer", lmTramp,
				"m_aoObjectsToActivate", new GameObject[] { oSign }, "m_bReset", true);

			BoxCollider oBoard = SceneKit.Add<BoxCollider>("Skateboard", oWorld);
			oBoard.transform.position = new Vector3(-24f, 0.15f, 0f);
			oBoard.size = new Vector3(1f, 0.3f, 1f);
			oBoard.isTrigger = true;
			Rigidbody oBoardBody = oBoard.gameObject.AddComponent<Rigidbody>();
			oBoardBody.isKinematic = true;
			SceneKit.Set(oBoard.gameObject.AddComponent<SkateImpulse>(), "m_oRigidBody", oBoardBody,
				"m_vForceImpulse", new Vector3(-300f, 0f, 0f), "m_fDrag", 0.5f);
			ParticleSystem oDust = SceneKit.Add<ParticleSystem>("SkateDust", oBoard.gameObject);
			oDust.playOnAwake = false;
			SceneKit.Set(oBoard.gameObject.AddComponent<SkateSFX>(), "m_oRigidBody", oBoardBody, "m_lmRayMask", lmGround,
				"m_oParticles", oDust);

			// Grabbable terrain: a ledge near the start, one far off, a floating log in the sand pit.
			GrabbableManager oGrabbables = SceneKit.Add<GrabbableManager>("GrabbableManager", oWorld);
			SceneKit.Set(oGrabbables, "m_oTrampTransform", oTramp.transform);
			Terrain("Ledge", oWorld, oGrabbables, new Vector3(3f, 2f, 2f), GFTerrain.eTerrainType.GRABBABLE_ANGLE);
			Terrain("FarLedge", oWorld, oGrabbables, new Vector3(40f, 2f, 2f), GFTerrain.eTerrainType.GRABBABLE_PART);
			Terrain("FloatingLog", oWorld, oGrabbables, new Vector3(-22f, 0f, 2f), GFTerrain.eTerrainType.FLOATABLE)
				.gameObject.AddComponent<BaseMovement>();

			foreach (BaseComponent oComponent in oWorld.GetComponentsInChildren<BaseComponent>(true))
			{
				SceneKit.Set(oComponent, "m_oKeeper", oKeeper);
			}
		}

		/// <summary>
		/// A box of the ground layer, with a ground tag.
		/// </summary>
		private static GameObject Solid(string sName, GameObject oParent, Vector3 v3Center, Vector3 v3Size, string sTag)
		{
			GameObject oSolid = SceneKit.Child(sName, oParent);
			oSolid.transform.position = v3Center;
			oSolid.layer = mk_iGroundLayer;
			oSolid.tag = sTag;
			oSolid.AddComponent<BoxCollider>().size = v3Size;
			return oSolid;
		}

		/// <summary>
		/// A usable portal at (x, 0, 0): a trigger of the portal layer; the tramp goes in at its place.
		/// </summary>
		private static Portal PortalAt(string sName, GameObject oParent, float fX)
		{
			GameObject oPortal = SceneKit.Child(sName, oParent);
			oPortal.transform.position = new Vector3(fX, 0f, 0f);
			oPortal.layer = mk_iPortalLayer;
			BoxCollider oBox = oPortal.AddComponent<BoxCollider>();
			oBox.isTrigger = true;
			oBox.center = new Vector3(0f, 1f, 0f);
			oBox.size = new Vector3(1f, 2f, 1f);
			Portal oResult = oPortal.AddComponent<Portal>();
			SceneKit.Set(oResult, "m_oPointToReach", oPortal.transform);
			return oResult;
		}

		private static GFTerrain Terrain(string sName, GameObject oParent, GrabbableManager oManager, Vector3 v3Position, GFTerrain.eTerrainType eType)
		{
			GameObject oPiece = SceneKit.Child(sName, oParent);
			oPiece.transform.position = v3Position;
			oPiece.AddComponent<BoxCollider>().size = new Vector3(2f, 0.5f, 1f);
			GFTerrain oTerrain = oPiece.AddComponent<GFTerrain>();
			SceneKit.Set(oTerrain, "m_oGrabbableManager", oManager, "m_eType", eType);
			return oTerrain;
		}

		private static MecanimState Mecanim(string sFSMState)
		{
			MecanimState oState = ScriptableObject.CreateInstance<MecanimState>();
			SceneKit.Set(oState, "m_sFSMState", sFSMState);
			return oState;
		}

		/// <summary>
		/// A sound group of one variation (a second long) in the scene's MasterAudio.
		/// </summary>
		private static void Sound(MasterAudio oAudio, string sName)
		{
			AudioClip oClip = new AudioClip();
			oClip.name = sName;
			EngineHost.SetField(oClip, "m_fLength", 1f);
			SceneKit.Add<AudioSource>("Variation", SceneKit.Child(sName, oAudio.gameObject)).clip = oClip;
		}

		private static AnimationClip AnimClip(string sName, float fLength)
		{
			AnimationClip oClip = new AnimationClip();
			oClip.name = sName;
			EngineHost.SetField(oClip, "m_fLength", fLength);
			return oClip;
		}
		#endregion
	}
}
