// The level scene's level-flow part: spawn points, a key with its gate and the world state that follows
// them, collectables, the first play's intro film and cinematic with black bands, the map's
// keys, a spawn point of another level and the trigger that unlocks the map. Along the tramp's path (x 3 to 30); the
// level's end past it (x 95).
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace LantaRa.Start
{
	public static partial class LevelScene
	{
		#region LevelFlow
		/// <summary>
		/// The spawn point of this level is named as the map's button of this level ("MapSpawnPoint_" + level), so
		/// the map teleports to it; the map also offers the same spawn point of the other level ("Level_01" or,
		/// from there, "Level_02a").
		/// </summary>
		static partial void BuildLevelFlow(GameObject oRoot)
		{
			Keeper oKeeper = Object.FindObjectOfType<Keeper>();
			GameManager oGameManager = Object.FindObjectOfType<GameManager>();
			GUI_IngameMenu oMenu = Object.FindObjectOfType<GUI_IngameMenu>();
			GameObject oLevel = SceneKit.Child("LevelFlow", oRoot);
			string sName = oRoot.name;

			// The tramp fires triggers with a body of its own.
			GameObject oTramp = oKeeper.TrampTransform.gameObject;
			if (oTramp.GetComponent<Collider>() == null)
			{
				oTramp.AddComponent<SphereCollider>();
			}

			SpawnPoint oSpawnPoint = Trigger<SpawnPoint>("MapSpawnPoint_" + sName, oLevel, 10f);

			// A key; once it is taken and the spawn point reached, the bridge shows (kept across a start).
			Key oKey = Trigger<Key>("Key_1", oLevel, 5f);
			GameObject oBridge = SceneKit.Child("Bridge", oLevel);
			oBridge.SetActive(false);
			BasedOnKeyTaken oAfterKey = SceneKit.Add<BasedOnKeyTaken>("AfterKeyTaken", oLevel);
			SceneKit.Set(oAfterKey, "m_oKey", oKey);
			Based(oAfterKey, oSpawnPoint, new GameObject[0], new GameObject[] { oBridge }, null);

			// After the spawn point the barrier is gone and the gate open.
			Gate oGate = SceneKit.Add<Gate>("Gate", oLevel);
			SceneKit.Set(oGate, "m_oDoor", SceneKit.Child("GateDoor", oGate.gameObject));
			Based(SceneKit.Add<BasedOnSpawnPoint>("AfterSpawnPoint", oLevel), oSpawnPoint,
				new GameObject[] { SceneKit.Child("Barrier", oLevel) }, new GameObject[0], oGate);

			Trigger<Collectable>("Collectable_1", oLevel, 3f);
			Trigger<Collectable>("Collectable_2", oLevel, 30f);

			// The level's end, past the tramp's path.
			Trigger<LevelEnd>("LevelEnd", oLevel, 95f);

			// The first-play cinematic: black bands over the HUD for 3 s, seen from the level's start.
			GUI_BlackBands oBands = SceneKit.Add<GUI_BlackBands>("BlackBands", oLevel);
			GameObject oBandsCanvas = SceneKit.Panel("BlackBandsCanvas", oBands.gameObject, true);
			SceneKit.Set(oBands, "m_scpInGameMenu", oMenu, "m_oBlackBandsCanvas", oBandsCanvas,
				"m_oBlackBandAnimator", oBandsCanvas.GetComponent<GUI_Animator>());
			Cinematic oCinematic = SceneKit.Add<Cinematic>("FirstCinematic", oLevel);
			SceneKit.Set(oCinematic, "m_oKeeper", oKeeper, "m_fDuration", 3f, "m_oBlackBands", oBands);
			SceneKit.Set(oGameManager, "m_oDefaultIntro", IntroFilm("TBR_INTRO"), "m_aoIntro", IntroFilms(typeof(GameManager)), "m_oFirstTimeCinematic", oCinematic,
				"m_oInitialCameraTarget", SceneKit.Child("InitialCameraTarget", oLevel).transform,
				"m_oSVCollection", new ShaderVariantCollection());

			// The map: this level's key, and the spawn point of another level.
			GUI_Map oMap = Object.FindObjectOfType<GUI_Map>();
			GUI_Map.MapLevelData kLevelData = ((GUI_Map.MapLevelData[])typeof(GUI_Map).GetField("ma_kLevels",
				BindingFlags.Instance | BindingFlags.NonPublic).GetValue(oMap))[0];
			SceneKit.Set(kLevelData, "ma_imgKeys", new Image[] { SceneKit.Image("Key_1", oMap.gameObject) });
			string sOther = sName == "Level_01" ? "Level_02a" : "Level_01";
			MapSpawnPointManager oMapSpawnPoints = Object.FindObjectOfType<MapSpawnPointManager>();
			MapSpawnPoint oOtherPoint = null;
			Button oOtherButton = SceneKit.Button("MapSpawnPoint_" + sOther, oMapSpawnPoints.gameObject, delegate { oMenu.MapTeleportPressed(oOtherPoint); });
			oOtherButton.gameObject.AddComponent<RectTransform>();
			oOtherPoint = oOtherButton.gameObject.AddComponent<MapSpawnPoint>();
			MapSpawnPointSelectable oOtherSelectable = oOtherButton.gameObject.AddComponent<MapSpawnPointSelectable>();
			SceneKit.Set(oOtherSelectable, "m_oKeeper", oKeeper, "m_oMapNavigator", Object.FindObjectOfType<MapNavigator>());
			SceneKit.Set(oOtherPoint, "m_sLevel", sOther, "m_oSelectable", oOtherSelectable);

			// The trigger that unlocks the map and pulses the map buttons.
			MapTutorialCollider oUnlock = Trigger<MapTutorialCollider>("MapUnlockTrigger", oLevel, 15f);
			TriggeredByLayer oByLayer = oUnlock.gameObject.AddComponent<TriggeredByLayer>();
			EngineHost.SetField(oByLayer, "m_lmLayer", (LayerMask)(1 << oTramp.layer));
			SceneKit.Set(oUnlock, "m_scpMapGamePadTutorialEffect", Pulse(oMenu.transform.root.gameObject, "MapButton"),
				"m_scpMapMouseAndKeyboardTutorialEffect", Pulse(oMenu.transform.root.gameObject, "PauseMapButton"));

			foreach (BaseComponent oComponent in oLevel.GetComponentsInChildren<BaseComponent>(true))
			{
				SceneKit.Set(oComponent, "m_oKeeper", oKeeper);
			}
		}

		/// <summary>
		/// An object at (x, 0, 0) with a trigger box of 1 x 2 x 1 and the component T (the box itself for BoxCollider).
		/// </summary>
		private static T Trigger<T>(string sName, GameObject oParent, float fX) where T : Component
		{
			GameObject oObject = SceneKit.Child(sName, oParent);
			oObject.transform.position = new Vector3(fX, 0f, 0f);
			BoxCollider oBox = oObject.AddComponent<BoxCollider>();
			oBox.isTrigger = true;
			oBox.size = new Vector3(1f, 2f, 1f);
			return oBox as T ?? oObject.AddComponent<T>();
		}

		/// <summary>
		/// An intro film of a first play and of the story menu (blank art), 26 s long, with its sound of the same name.
		/// </summary>
		internal static MovieTexture IntroFilm(string sName)
		{
			AudioClip oSound = new AudioClip();
			oSound.name = sName;
			EngineHost.SetField(oSound, "m_fLength", 26f);
			MovieTexture oFilm = new MovieTexture();
			oFilm.name = sName;
			SceneKit.Set(oFilm, "m_fDuration", 26f, "m_oAudioClip", oSound);
			return oFilm;
		}

		/// <summary>
		/// The intro table (m_aoIntro) of a GameManager or GUI_StoryMenu: a film per language, under the upper-cased
		/// language's name.
		/// </summary>
		internal static object[] IntroFilms(System.Type tOwner)
		{
			System.Type tEntry = tOwner.GetNestedType("MovieTextureToLang", BindingFlags.NonPublic);
			System.Array aeLanguages = System.Enum.GetValues(typeof(LanguageCode));
			object[] aoIntro = new object[aeLanguages.Length];
			for (int i = 0; i < aoIntro.Length; i++)
			{
				string sLang = aeLanguages.GetValue(i).ToString().ToUpper();
				aoIntro[i] = System.Activator.CreateInstance(tEntry, true);
				SceneKit.Set(aoIntro[i], "m_sLang", sLang, "m_oIntro", IntroFilm("TBR_INTRO_" + sLang));
			}
			return aoIntro;
		}

		/// <summary>
		/// A BasedOnSpawnPoint (or BasedOnKeyTaken) that switches those objects off and on and opens the gate (null:
		/// none), moving nothing.
		/// </summary>
		private static void Based(BasedOnSpawnPoint oBased, SpawnPoint oSpawnPoint, GameObject[] aoOff, GameObject[] aoOn, Gate oGate)
		{
			SceneKit.Set(oBased, "m_oReferenceSpawnPoint", oSpawnPoint, "m_aoObjectToDeactivate", aoOff, "m_aoObjectToActivate", aoOn,
				"m_aoObjectsToMove", new Transform[0], "m_avPositionsToAssign", new Vector3[0], "m_avRotationToAssign", new Vector3[0],
				"m_avScaleToAssign", new Vector3[0], "m_aoRiftToDisableResetPosition", new Rift[0], "m_oGateToOpen", oGate);
		}

		/// <summary>
		/// A GUI_MapButtonEffect on the named button, pulsing an image over it.
		/// </summary>
		private static GUI_MapButtonEffect Pulse(GameObject oRoot, string sButton)
		{
			foreach (Button oButton in oRoot.GetComponentsInChildren<Button>(true))
			{
				if (oButton.name == sButton)
				{
					GUI_MapButtonEffect oEffect = oButton.gameObject.AddComponent<GUI_MapButtonEffect>();
					SceneKit.Set(oEffect, "m_imgEffect", SceneKit.Image(sButton + "Pulse", oButton.gameObject), "m_fPulseTime", 1f);
					return oEffect;
				}
			}
			return null;
		}
		#endregion
	}
}
