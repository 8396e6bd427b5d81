// Every level scene ("Level_01" and the rest) as the start builds it.
using LantaRa.InputSystem;
using TBR;
using UnityEngine;
using UnityEngine.UI;

namespace LantaRa.Start
{
	/// <summary>
	/// Builds a level's objects; the other parts join theirs through the partial methods
	/// at the end. Buttons: PauseButton, MapButton (HUD); PuzzleResetButton (god HUD); ResumeButton,
	/// PauseOptionsButton, PauseMapButton, InputTutorialPauseButton, BackToMenuButton (pause menu); MapCloseButton,
	/// MapSpawnPoint_(level) (map); the options' and the advice's (CommonObjects).
	/// </summary>
	public static partial class LevelScene
	{
		#region Methods
		/// <summary>
		/// Builds the whole level under a root named after the scene, in a fixed order. First come
		/// the shared objects, managers, camera, tramp and menus. The Keeper is wired next, and the
		/// partial builders run last. That order matters: BuildWorld looks up the Keeper with
		/// FindObjectOfType and reads its TrampTransform and MaskManager, so those fields must
		/// already be set when it runs.
		/// </summary>
		public static void Build(string sName)
		{
			GameObject oRoot = SceneKit.Child(sName, null);
			Keeper oKeeper = SceneKit.Add<Keeper>("Keeper", oRoot);
			InputManager oInput = CommonObjects.BuildInput(oRoot);
			// Looked up only after CommonObjects.BuildInput has run; FindObjectOfType returns null
			// if the scene has no JoystickNavigation by then, and that null is passed on to the
			// map navigator, the menu and the Keeper.
			JoystickNavigation oNavigation = Object.FindObjectOfType<JoystickNavigation>();
			JoystickInputController oJoystick = oInput.GetComponent<JoystickInputController>();
			CommonObjects.BuildLoader(oRoot);
			CommonObjects.BuildAdvice(oRoot);
			CommonObjects.BuildToolTip(oRoot);

			// Managers.
			GameObject oManagers = SceneKit.Child("Managers", oRoot);
			// All four managers share one GameObject. The SFXManager is the one BuildWorld finds
			// with FindObjectOfType and hangs its effect pool parents under. All four are handed
			// to the Keeper further down.
			MaskManager oMaskManager = oManagers.AddComponent<MaskManager>();
			RespawnManager oRespawnManager = oManagers.AddComponent<RespawnManager>();
			SFXManager oSFXManager = oManagers.AddComponent<SFXManager>();
			GPowerManager oGPManager = oManagers.AddComponent<GPowerManager>();
			GameObject oCamera = SceneKit.Child("MainCamera", oRoot);
			// The MainCamera tag is what Unity's Camera.main looks for.
			oCamera.tag = "MainCamera";
			oCamera.AddComponent<Camera>();
			Camera_Manager oCameraManager = oCamera.AddComponent<Camera_Manager>();

			// The tramp and its input.
			GameObject oTramp = SceneKit.Child("Tramp", oRoot);
			// BuildWorld builds its tramp layer mask from this layer as 1 << 8 = 256. The water's
			// splash emitter, the statistics and the fall-from-height area use that mask, so
			// changing the layer here changes what they react to.
			oTramp.layer = 8;
			FSMTrampController oTrampController = oTramp.AddComponent<FSMTrampController>();
			GameObject oSticks = SceneKit.Child("StickManager", oRoot);
			StickManager oStickManager = oSticks.AddComponent<StickManager>();
			SceneKit.Set(oStickManager, "m_oInputManager", oInput);
			SceneKit.Set(oSticks.AddComponent<TBRStickManager>(), "m_oKeeper", oKeeper, "m_oStickManager", oStickManager);
			NewMaskInput oMaskInput = SceneKit.Add<NewMaskInput>("MaskInput", oRoot);
			// The tutorial object lists are empty arrays and the ground move mapping is a curve
			// with no keys.
			SceneKit.Set(oTramp.AddComponent<TrampPlayerInput>(), "m_oKeeper", oKeeper, "m_oTrampController", oTrampController,
				"m_oTransform", oTramp.transform, "m_oStickManager", oStickManager, "m_oMaskInput", oMaskInput,
				"m_acVSGroundMoveMapping", new AnimationCurve(), "m_aoOtherTouchTutorialObjects", new GameObject[0],
				"m_aoOtherVSTutorialObjects", new GameObject[0]);

			// The HUD, the pause menu and the map. The mask's end and the pad's change are heard in the project's script
			// order: GameManager, then GUI_IngameMenu, then GUI_Options.
			GameManager oGameManager = SceneKit.Add<GameManager>("GameManager", oRoot);
			GUI_IngameMenu oMenu = SceneKit.Add<GUI_IngameMenu>("GUI_IngameMenu", oRoot);
			GUI_Options oOptions = CommonObjects.BuildOptions(oRoot, oInput);
			// Requires BuildOptions to have made a child named OptionsPanel; otherwise Find
			// returns null and reading its gameObject throws.
			GameObject oOptionsPanel = oOptions.transform.Find("OptionsPanel").gameObject;
			GameObject oCanvas = SceneKit.Child("IngameMenuCanvas", oRoot);
			Canvas oIngameCanvas = oCanvas.AddComponent<Canvas>();
			GameObject oHuman = SceneKit.Panel("HumanGUI", oCanvas, true);
			SceneKit.Button("PauseButton", oHuman, oMenu.GoToPausePressed);
			Button oMapButton = SceneKit.Button("MapButton", oHuman, oMenu.MapbuttonPressed);
			GameObject oBottomLeft = SceneKit.Child("HumanGUI_BottomLeft", oHuman);
			GameObject oGod = SceneKit.Panel("GodGUI", oCanvas, true);
			Button oPuzzleReset = SceneKit.Button("PuzzleResetButton", oGod, oMenu.PuzzleResetPressed);

			GameObject oPause = SceneKit.Panel("PauseCanvas", oCanvas, true);
			GameObject oPauseMenu = SceneKit.Overlay("PauseMenu", oPause, true);
			// With worldPositionStays false, the panel keeps its local position, rotation and
			// scale under the pause panel rather than its world placement.
			oOptionsPanel.transform.SetParent(oPause.transform, false); // The pause menu's options, over it and hidden with it.
			Button oResume = SceneKit.Button("ResumeButton", oPauseMenu, oMenu.BackfromPausePressed);
			// Opening the options plays the panel's animator in and then calls ShowOption; the
			// back button below only plays it out, leaving the pause menu under it.
			SceneKit.Button("PauseOptionsButton", oPauseMenu, delegate
			{
				oOptionsPanel.GetComponent<GUI_Animator>().PlayIn();
				oOptions.ShowOption();
			});
			SceneKit.Button("OptionsBackButton", oOptionsPanel, delegate
			{
				oOptionsPanel.GetComponent<GUI_Animator>().PlayOut();
			});
			SceneKit.Button("PauseMapButton", oPauseMenu, oMenu.MapbuttonPressed);
			SceneKit.Button("InputTutorialPauseButton", oPauseMenu, oMenu.InputTutorialPressed);
			SceneKit.Button("BackToMenuButton", oPauseMenu, oMenu.BackToMenuPressed);

			GameObject oMapCanvas = SceneKit.Overlay("MapCanvas", oCanvas, true);
			GUI_Map oMap = SceneKit.Add<RectTransform>("Map", oMapCanvas).gameObject.AddComponent<GUI_Map>();
			MapNavigator oMapNavigator = oMap.gameObject.AddComponent<MapNavigator>();
			GameObject oTrampMap = SceneKit.Add<RectTransform>("TrampOnMap", oMap.gameObject).gameObject;
			GUI_Map.MapLevelData oLevelData = new GUI_Map.MapLevelData();
			SceneKit.Set(oLevelData, "m_sLevelName", sName, "m_imgCollectable", SceneKit.Image("CollectableFill", oMap.gameObject));
			MapSpawnPointManager oSpawnPoints = SceneKit.Add<MapSpawnPointManager>("MapSpawnPoints", oMap.gameObject);
			SceneKit.Set(oSpawnPoints, "m_oKeeper", oKeeper);
			// Declared before the button so the click delegate captures the variable itself. It is
			// assigned two lines later, so a click passes the MapSpawnPoint component, not null.
			MapSpawnPoint oSpawnPoint = null;
			Button oSpawnButton = SceneKit.Button("MapSpawnPoint_" + sName, oSpawnPoints.gameObject, delegate { oMenu.MapTeleportPressed(oSpawnPoint); });
			oSpawnButton.gameObject.AddComponent<RectTransform>();
			oSpawnPoint = oSpawnButton.gameObject.AddComponent<MapSpawnPoint>();
			MapSpawnPointSelectable oSpawnSelectable = oSpawnButton.gameObject.AddComponent<MapSpawnPointSelectable>();
			SceneKit.Set(oSpawnSelectable, "m_oKeeper", oKeeper, "m_oMapNavigator", oMapNavigator);
			SceneKit.Set(oSpawnPoint, "m_sLevel", sName, "m_oSelectable", oSpawnSelectable);
			Button oMapClose = SceneKit.Button("MapCloseButton", oMapCanvas, oMenu.CloseMapPressed);
			// The map's close button and the god HUD's reset button both become Keeper-aware
			// selectables; the menu receives both below.
			IngameUISelectable oMapExit = oMapClose.gameObject.AddComponent<IngameUISelectable>();
			IngameUISelectable oResetSelectable = oPuzzleReset.gameObject.AddComponent<IngameUISelectable>();
			SceneKit.Set(oMapExit, "m_oKeeper", oKeeper);
			SceneKit.Set(oResetSelectable, "m_oKeeper", oKeeper);
			SceneKit.Set(oMap, "m_oTramp", oTramp, "m_oTrampMap", oTrampMap, "ma_kLevels", new GUI_Map.MapLevelData[] { oLevelData });
			SceneKit.Set(oMapNavigator, "m_oKeeper", oKeeper, "m_oMap", oMap.GetComponent<RectTransform>(),
				"m_oJoystickNavigation", oNavigation, "m_aoSpawnPointSelectable", new MapSpawnPointSelectable[] { oSpawnSelectable });

			// The menu's m_oOptionCanvas is the whole pause panel's animator, while m_oOptionGUI
			// is the pause menu overlay's, two different objects.
			SceneKit.Set(oMenu, "m_oIngameMenuCanvas", oIngameCanvas, "m_oHumanGUI", oHuman.GetComponent<GUI_Animator>(),
				"m_oGodGUI", oGod.GetComponent<GUI_Animator>(), "m_oOptionCanvas", oPause.GetComponent<GUI_Animator>(),
				"m_oMaskManager", oMaskManager, "m_oInputManager", oInput, "m_oHumanGUI_BottomLeft", oBottomLeft,
				"m_oOptions", oOptions, "m_oTrampController", oTrampController, "m_oOptionGUI", oPauseMenu.GetComponent<GUI_Animator>(),
				"m_oMapGUI", oMapCanvas.GetComponent<GUI_Animator>(), "m_oMapButton", oMapButton.gameObject,
				"m_oMapCanvas", oMapCanvas, "m_oMapTutorial", SceneKit.Child("MapTutorial", oMapCanvas),
				"m_oMapSpawnPointManager", oSpawnPoints,
				"m_oCollectableText", SceneKit.Text("CollectableText", oHuman), "m_oTotalCollectableText", SceneKit.Text("TotalCollectableText", oHuman),
				"m_oKeyText", SceneKit.Text("KeyText", oHuman),
				"m_oFirstPauseMenuButton", oResume.gameObject.AddComponent<GUI_ButtonNavigation>(),
				"m_oResetPuzzleSelectable", oResetSelectable, "m_oMapExitSelectable", oMapExit, "m_oMapNavigator", oMapNavigator,
				"m_oJoystickNavigation", oNavigation, "m_oJoystickInputController", oJoystick);

			// The flow: the Keeper's managers and GameManager.
			SceneKit.Set(oGameManager, "m_oIngameMenu", oMenu, "m_sLevelMusicGroupName", "mx_" + sName.ToLower(),
				"m_oInputSystem", oInput, "m_oOptions", oOptions, "m_oRawImage", SceneKit.Add<RawImage>("IntroImage", oCanvas.transform.parent.gameObject));
			// Fills the Keeper before any partial builder runs. The world part reads
			// TrampTransform and MaskManager from it, and afterwards it sets m_oKeeper on every
			// BaseComponent under its World object.
			SceneKit.Set(oKeeper, "m_oGameManager", oGameManager, "m_oRespawnManager", oRespawnManager, "m_oMaskManager", oMaskManager,
				"m_oSFXManager", oSFXManager, "m_oGPManager", oGPManager, "m_oTrampController", oTrampController,
				"m_oTrampTransform", oTramp.transform, "m_oCameraManager", oCameraManager, "m_oInputSystem", oInput,
				"m_oJoystickNavigation", oNavigation);

			// Runs the parts in this order. BuildWorld comes after BuildCharacter, and its
			// statistics search the scene for the tramp's walk and portal states and its
			// controller.
			BuildMenus(oRoot);
			BuildInput(oRoot);
			BuildLevelFlow(oRoot);
			BuildCharacter(oRoot);
			BuildPowers(oRoot);
			BuildWorld(oRoot);
			// The last step, run after every part has added its objects under the root.
			SceneKit.ButtonEvents(oRoot);
		}

		/// <summary>
		/// Under C#'s rules, a call to a partial method that no part implements is removed, so that
		/// step does nothing.
		/// </summary>
		static partial void BuildMenus(GameObject oRoot);
		static partial void BuildInput(GameObject oRoot);
		static partial void BuildLevelFlow(GameObject oRoot);
		static partial void BuildCharacter(GameObject oRoot);
		static partial void BuildPowers(GameObject oRoot);
		static partial void BuildWorld(GameObject oRoot);
		#endregion
	}
}
