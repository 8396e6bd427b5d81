// The main menu scene (Savenames.MainMenu) as the start builds it.
using System.Collections.Generic;
using LantaRa.InputSystem;
using TBR;
using UnityEngine;
using UnityEngine.UI;

namespace LantaRa.Start
{
	/// <summary>
	/// Builds the main menu's objects; the other parts join theirs through the partial
	/// methods at the end. Buttons: PlayButton, OptionsButton, StoryButton, AchievementsButton, FacebookButton,
	/// TwitterButton, ExitButton; ContinueButton, NewGameButton, NewGameBackButton; InputTouchButton,
	/// InputGamepadButton; the options' and the advice's (CommonObjects); GraphicSettingsButton and the story menu's.
	/// </summary>
	public static partial class MainMenuScene
	{
		#region Methods
		/// <summary>
		/// Builds the scene in a fixed order: the common objects, the menu's panels and buttons,
		/// the story menu and graphic settings, the menu's fields, then the three partial parts,
		/// and last the button events. Each later step finds objects by name that earlier steps
		/// made, so reordering the steps breaks those lookups.
		/// </summary>
		public static void Build(string sName)
		{
			GameObject oRoot = SceneKit.Child("MainMenu", null);
			InputManager oInput = CommonObjects.BuildInput(oRoot);
			JoystickNavigation oNavigation = Object.FindObjectOfType<JoystickNavigation>();
			JoystickInputController oJoystick = oInput.GetComponent<JoystickInputController>();
			CommonObjects.BuildLoader(oRoot);
			CommonObjects.BuildAdvice(oRoot);
			GUI_Options oOptions = CommonObjects.BuildOptions(oRoot, oInput);
			// OptionsPanel holds both OptionsBackButton and, through BuildGraphicSettings,
			// GraphicSettingsButton. The menu's fields m_oOptions and m_oCredits also point into
			// it.
			GameObject oOptionsPanel = oOptions.transform.Find("OptionsPanel").gameObject;
			CommonObjects.BuildToolTip(oRoot);

			GUI_MainMenu oMenu = SceneKit.Add<GUI_MainMenu>("GUI_MainMenu", oRoot);
			GameObject oCanvas = SceneKit.Child("MenuCanvas", oRoot);
			Canvas oMenuCanvas = oCanvas.AddComponent<Canvas>();

			// The name MainMenuComponents must stay: BuildStoryMenu finds this panel by it to hold
			// StoryButton, and BuildCacher finds it with GameObject.Find.
			GameObject oMain = SceneKit.Panel("MainMenuComponents", oCanvas, true);
			// PlaceRect counts the Selectable siblings before each button. PlayButton is number 0,
			// centred at x 160, y Screen.height - 40. ExitButton is number 5, at y Screen.height -
			// 390. StoryButton, added later by BuildStoryMenu, is number 6.
			Button oPlay = SceneKit.Button("PlayButton", oMain, oMenu.PlayPressed);
			// The delegate captures oOptionsPanel and oOptions. Opening plays the panel's in clip,
			// then asks the options to show themselves.
			Button oOptionsButton = SceneKit.Button("OptionsButton", oMain, delegate
			{
				oMenu.GenericButtonPressed();
				oOptionsPanel.GetComponent<GUI_Animator>().PlayIn();
				oOptions.ShowOption();
			});
			SceneKit.Button("OptionsBackButton", oOptionsPanel, delegate
			{
				oOptionsPanel.GetComponent<GUI_Animator>().PlayOut();
				oMenu.BackToMenu();
			});
			Button oAchievements = SceneKit.Button("AchievementsButton", oMain, oMenu.AchievementsPressed);
			Button oFacebook = SceneKit.Button("FacebookButton", oMain, oMenu.FacebookPressed);
			Button oTwitter = SceneKit.Button("TwitterButton", oMain, oMenu.TwitterPressed);
			SceneKit.Button("ExitButton", oMain, oMenu.Exit);

			// An overlay's first child is its full-screen background, which holds an Image but no
			// Selectable. ContinueButton is therefore still number 0 and sits at the column's top.
			GameObject oNewGame = SceneKit.Overlay("NewGame", oCanvas, true);
			Button oContinue = SceneKit.Button("ContinueButton", oNewGame, oMenu.ContinuePressed);
			SceneKit.Button("NewGameButton", oNewGame, oMenu.NewGamePressed);
			SceneKit.Button("NewGameBackButton", oNewGame, delegate
			{
				oNewGame.GetComponent<GUI_Animator>().PlayOut();
				oMenu.BackToMenu();
			});

			GameObject oInputChoice = SceneKit.Overlay("InputChoice", oCanvas, true);
			// OnInputTap takes an int, so the InputType values are cast. Touch and gamepad differ
			// only in this value.
			Button oInputTouch = SceneKit.Button("InputTouchButton", oInputChoice, delegate { oMenu.OnInputTap((int)InputType.TOUCH); });
			Button oInputGamepad = SceneKit.Button("InputGamepadButton", oInputChoice, delegate { oMenu.OnInputTap((int)InputType.JOYSTICK); });

			GameObject oFXs = SceneKit.Child("MaskFXs", oCanvas);
			Image oMaskRain = SceneKit.Image("MaskRain", oFXs);
			Image oMaskEarthquake = SceneKit.Image("MaskEarthquake", oFXs);
			Image oMaskRift = SceneKit.Image("MaskRift", oFXs);
			Image oMaskCelestial = SceneKit.Image("MaskCelestial", oFXs);

			// This must come after MainMenuComponents exists, because it parents StoryButton
			// there.
			Button oStoryButton = BuildStoryMenu(oCanvas, oMenu, oOptions, oNavigation);
			// This must come after oOptionsPanel is found, because it adds GraphicSettingsButton
			// to it.
			Button oGraphicButton = BuildGraphicSettings(oRoot, oOptionsPanel, oOptions, oInput, oNavigation);

			// Each string must match a field name of GUI_MainMenu, since Set passes it to
			// EngineHost.SetField by name. The GUI_ButtonNavigation components added here come
			// before BuildInput's Links. Links reuses an existing component instead of adding one,
			// so the first selectables are the same objects the pad links join.
			SceneKit.Set(oMenu, "m_oMainMenuComponents", oMain, "m_oMenuCanvas", oMenuCanvas, "m_oOptionMenu", oOptions,
				"m_oNewGame", oNewGame, "m_oInputChoice", oInputChoice, "m_oOptions", oOptionsPanel,
				"m_oCredits", oOptionsPanel.transform.Find("Credits").gameObject,
				"m_oBTN_GraphicSettings", oGraphicButton.gameObject, "m_oBTN_Facebook", oFacebook.gameObject,
				"m_oBTN_Twitter", oTwitter.gameObject, "m_oBTN_Achievements", oAchievements.gameObject,
				"m_oInputGamepad", CommonObjects.TransitionOn(oInputGamepad, oInput), "m_oGamepadButton", oInputGamepad,
				"m_oFXs", oFXs, "m_oMaskRain", oMaskRain,
				"m_oMaskEarthquake", oMaskEarthquake, "m_oMaskEarthquakeFX", SceneKit.Add<ParticleSystem>("MaskEarthquakeFX", oFXs),
				"m_oMaskRift", oMaskRift, "m_oMaskRiftFX", SceneKit.Add<ParticleSystem>("MaskRiftFX", oFXs),
				"m_oMaskCelestial", oMaskCelestial, "m_oMaskCelestialFX", SceneKit.Add<ParticleSystem>("MaskCelestialFX", oFXs),
				"m_cMaskActiveColor", Color.white, "m_cMaskInactiveColor", Color.gray,
				"m_oMainMenuFirstSelectable", oPlay.gameObject.AddComponent<GUI_ButtonNavigation>(),
				"m_oNewGameFirstSelectable", oContinue.gameObject.AddComponent<GUI_ButtonNavigation>(),
				"m_oStoryMenuFirstSelectable", oStoryButton.gameObject.AddComponent<GUI_ButtonNavigation>(),
				"m_oInputChoiceSelectable", oInputTouch.gameObject.AddComponent<GUI_ButtonNavigation>(),
				"m_oJoystickNavigation", oNavigation, "m_oJoystickInputController", oJoystick);

			// BuildMenus looks up back buttons by name, such as StoryBackButton and
			// GraphicSettingsCloseButton, so they must already exist.
			BuildMenus(oRoot);
			// BuildInput adds CursorSelect to FullscreenButton and WindowedButton and links
			// buttons by name.
			BuildInput(oRoot);
			BuildWorld(oRoot);
			// ButtonEvents runs last so it sees every button and CursorSelect the three parts
			// added. Each call appends more EventTrigger entries, so it runs once.
			SceneKit.ButtonEvents(oRoot);
		}

		/// <summary>
		/// The story menu: StoryButton opens it; StoryIntroButton replays the intro, StoryChapterNButton shows
		/// chapter N, ChapterCloseButton closes it, StoryBackButton leaves. Returns the first chapter button.
		/// </summary>
		private static Button BuildStoryMenu(GameObject oCanvas, GUI_MainMenu oMenu, GUI_Options oOptions, JoystickNavigation oNavigation)
		{
			// GUI_StoryMenu goes on the canvas's parent, the scene root, rather than on the
			// canvas.
			GUI_StoryMenu oStory = SceneKit.Add<GUI_StoryMenu>("GUI_StoryMenu", oCanvas.transform.parent.gameObject);
			GameObject oPanel = SceneKit.Overlay("StoryMenu", oCanvas, true);
			SceneKit.Button("StoryButton", oCanvas.transform.Find("MainMenuComponents").gameObject, delegate
			{
				oPanel.GetComponent<GUI_Animator>().PlayIn();
				oMenu.ShowStoryMenuPressed();
			});
			SceneKit.Button("StoryBackButton", oPanel, delegate
			{
				oPanel.GetComponent<GUI_Animator>().PlayOut();
				oMenu.StoryMenuClosed();
			});

			// One button per StoryChapterName (MEMORY_INTRO first, the intro), one chapter per later name.
			List<Button> aoButtons = new List<Button>();
			List<GameObject> aoChapters = new List<GameObject>();
			List<string> asVO = new List<string>();
			List<RectTransform> aoScroll = new List<RectTransform>();
			List<float> afLimits = new List<float>();
			// The intro adds a button but no chapter. With MEMORY_INTRO and then two names A and
			// B, the buttons are StoryIntroButton, StoryChapter1Button calling ShowChapter(0), and
			// StoryChapter2Button calling ShowChapter(1).
			foreach (StoryChapterName eName in System.Enum.GetValues(typeof(StoryChapterName)))
			{
				// iChapter is declared inside the loop, so each delegate captures its own value. A
				// variable shared across iterations would make every button show the last chapter.
				int iChapter = aoChapters.Count;
				if (eName == StoryChapterName.MEMORY_INTRO)
				{
					aoButtons.Add(SceneKit.Button("StoryIntroButton", oPanel, oStory.PlayIntro));
					continue;
				}
				aoButtons.Add(SceneKit.Button("StoryChapter" + (iChapter + 1) + "Button", oPanel, delegate { oStory.ShowChapter(iChapter); }));
				GameObject oChapter = SceneKit.Child("Chapter_" + eName, oPanel);
				aoScroll.Add(SceneKit.Add<RectTransform>("ChapterText", oChapter));
				aoChapters.Add(oChapter);
				// This prefix plus EN equals the voice-over group name that VoiceOvers and
				// BuildAudio create, for example vo_a_ plus EN against vo_a_EN.
				asVO.Add("vo_" + eName.ToString().ToLower() + "_");
				// These zero limits are placeholders. BuildMenus later sets m_afScrollLimits to
				// 400 for each of the enum's length minus one chapters.
				afLimits.Add(0f);
			}
			Button oClose = SceneKit.Button("ChapterCloseButton", oPanel, oStory.CloseChapter);
			GameObject oBadge = SceneKit.Child("UnseenBadge", oPanel);

			SceneKit.Set(oStory, "m_oStoryMenu", oPanel, "m_oStoryPopUp", SceneKit.Child("StoryPopUp", oPanel),
				"m_aoStoryChapters", aoChapters.ToArray(), "m_aoStoryButtons", aoButtons.ToArray(), "m_asStoryVO", asVO.ToArray(),
				"m_tStoryCounter", SceneKit.Text("UnseenCounter", oBadge), "m_oGUIOption", oOptions,
				"m_oChapterFirstSelectable", oClose.gameObject.AddComponent<GUI_ButtonNavigation>(),
				"m_aoScrollCanvas", aoScroll.ToArray(), "m_afScrollLimits", afLimits.ToArray(),
				"m_oJoystickNavigation", oNavigation, "m_oBackground", SceneKit.Image("StoryBackground", oPanel),
				"m_oRawImage", SceneKit.Add<RawImage>("StoryIntroImage", oPanel), "m_oDefaultIntro", LevelScene.IntroFilm("TBR_INTRO"),
				"m_aoIntro", LevelScene.IntroFilms(typeof(GUI_StoryMenu)));

			// The story's buttons click with the menu's click sound.
			aoButtons.Add(oClose);
			// The close button is appended only after m_aoStoryButtons was set. It gets a
			// GUI_Button but is not one of the story buttons.
			foreach (Button oButton in aoButtons)
			{
				SceneKit.Set(oButton.gameObject.AddComponent<GUI_Button>(), "m_kButton", oButton);
			}
			// This is the button for the enum's first name. Build adds a GUI_ButtonNavigation to
			// it and stores that as m_oStoryMenuFirstSelectable.
			return aoButtons[0];
		}

		/// <summary>
		/// The graphic settings: GraphicSettingsButton (in the options) opens them; FullscreenButton, WindowedButton,
		/// GraphicSettingsCloseButton (applies and saves). Returns the opening button.
		/// </summary>
		private static Button BuildGraphicSettings(GameObject oRoot, GameObject oOptionsPanel, GUI_Options oOptions, InputManager oInput, JoystickNavigation oNavigation)
		{
			GUI_GraphicSettings oSettings = SceneKit.Add<GUI_GraphicSettings>("GUI_GraphicSettings", oRoot);
			// This overlay sits on the root, not on MenuCanvas. Its own Canvas with sortingOrder 2
			// orders it against the other canvases.
			GameObject oPanel = SceneKit.Overlay("GraphicSettingsPanel", oRoot, true);
			oPanel.AddComponent<Canvas>().sortingOrder = 2;
			Button oOpen = SceneKit.Button("GraphicSettingsButton", oOptionsPanel, oSettings.Show);
			// This dropdown gets no options here, so its list starts empty.
			Dropdown oResolution = Dropdown("ResolutionDropdown", oPanel, oNavigation);
			GUI_DropdownNavigation oResolutionNavigation = oResolution.GetComponent<GUI_DropdownNavigation>();
			// Options are listed in the order given, so index 0 is 8x and index 3 is Off.
			Dropdown oAntialiasing = Dropdown("AntialiasingDropdown", oPanel, oNavigation, "8x", "4x", "2x", "Off");
			Dropdown oQuality = Dropdown("QualityDropdown", oPanel, oNavigation, "High", "Medium", "Low");
			foreach (Dropdown oDropdown in new Dropdown[] { oResolution, oAntialiasing, oQuality })
			{
				// Each dropdown's PlaceRect happens here, counting only earlier Selectable
				// siblings after the background. Resolution is number 0, Antialiasing 1 and
				// Quality 2, so FullscreenButton becomes number 3 at y Screen.height - 250.
				DropdownTransition(oDropdown, oInput);
			}
			Button oFullscreen = SceneKit.Button("FullscreenButton", oPanel, delegate { oSettings.SetFullscreenButtons(true); });
			Button oWindowed = SceneKit.Button("WindowedButton", oPanel, delegate { oSettings.SetFullscreenButtons(false); });
			Button oClose = SceneKit.Button("GraphicSettingsCloseButton", oPanel, oSettings.Close);

			// m_oOptionsFirstSelectable uses GetComponent, not AddComponent. It takes whatever
			// GUI_ButtonNavigation SoundButton holds when this runs, which is before BuildInput's
			// Links.
			SceneKit.Set(oSettings, "m_oResolutionDropdownNavigation", oResolutionNavigation, "m_oResolutionDropdown", oResolution,
				"m_oAntialiasingDropdown", oAntialiasing, "m_oQualityDropdown", oQuality,
				"m_oGUI_GraphicSettings", oPanel.GetComponent<GUI_Animator>(),
				"m_uiFullscreen", CommonObjects.TransitionOn(oFullscreen, oInput), "m_uiWindowed", CommonObjects.TransitionOn(oWindowed, oInput),
				"m_uiButtonFullscreen", oFullscreen, "m_uiButtonWindowed", oWindowed,
				"m_oGraphicSettingsFirstSelectable", oClose.gameObject.AddComponent<GUI_ButtonNavigation>(),
				"m_oOptionsFirstSelectable", oOptionsPanel.transform.Find("SoundButton").GetComponent<GUI_ButtonNavigation>(),
				"m_oJoystickNavigation", oNavigation);
			// Build stores this button as m_oBTN_GraphicSettings.
			return oOpen;
		}

		/// <summary>
		/// The dropdown's image and rect, and its GUI_DropdownTransition: the pointer's enter and down highlight it, its
		/// exit fades it back.
		/// </summary>
		private static void DropdownTransition(Dropdown oDropdown, InputManager oInput)
		{
			SceneKit.PlaceRect(oDropdown.gameObject);
			// Assigning the image gives the dropdown a graphic for GUI_DropdownTransition to
			// recolour between Background and BackgroundHighlight.
			oDropdown.image = oDropdown.gameObject.AddComponent<Image>();
			GUI_DropdownTransition oTransition = oDropdown.gameObject.AddComponent<GUI_DropdownTransition>();
			SceneKit.Set(oTransition, "m_oInputManager", oInput, "m_kDropdown", oDropdown,
				"m_colDropdown", GUI_ButtonColors.Background, "m_colDropdownHighlight", GUI_ButtonColors.BackgroundHighlight);
			// All three entries go into one EventTrigger; OnPointer adds the trigger only the
			// first time. There is no PointerUp entry.
			SceneKit.OnPointer(oDropdown.gameObject, UnityEngine.EventSystems.EventTriggerType.PointerEnter, oTransition.HighLightOn);
			SceneKit.OnPointer(oDropdown.gameObject, UnityEngine.EventSystems.EventTriggerType.PointerExit, oTransition.HighLightOff);
			SceneKit.OnPointer(oDropdown.gameObject, UnityEngine.EventSystems.EventTriggerType.PointerDown, oTransition.Down);
		}

		/// <summary>
		/// A dropdown with its pad navigation and its list's template (hidden): a scrollbar and an item (a Toggle with
		/// its pad navigation and label) whose choice gives the pad back to the dropdown.
		/// </summary>
		private static Dropdown Dropdown(string sName, GameObject oParent, JoystickNavigation oNavigation, params string[] asOptions)
		{
			Dropdown oDropdown = SceneKit.Add<Dropdown>(sName, oParent);
			List<Dropdown.OptionData> aoOptions = new List<Dropdown.OptionData>();
			foreach (string sOption in asOptions)
			{
				aoOptions.Add(new Dropdown.OptionData(sOption));
			}
			// With no options given, the list is empty.
			oDropdown.options = aoOptions;
			GUI_DropdownNavigation oDropdownNavigation = oDropdown.gameObject.AddComponent<GUI_DropdownNavigation>();
			SceneKit.Set(oDropdownNavigation, "m_oJoystickNavigation", oNavigation);

			// Unity's Dropdown builds its open list by copying this template, so the template
			// itself is hidden at the end.
			RectTransform oTemplate = SceneKit.Add<RectTransform>("Template", oDropdown.gameObject);
			SceneKit.Add<Scrollbar>("Scrollbar", oTemplate.gameObject);
			Toggle oItem = SceneKit.Add<Toggle>("Item", oTemplate.gameObject);
			oItem.gameObject.AddComponent<GUI_DropdownItemNavigation>();
			SceneKit.Text("Item Label", oItem.gameObject);
			// Every item copied from the template keeps this listener. Choosing any item calls
			// CloseDropdown, which returns pad navigation to the dropdown.
			oItem.onValueChanged.AddListener(delegate { oDropdownNavigation.CloseDropdown(); });
			oTemplate.gameObject.SetActive(false);
			oDropdown.template = oTemplate;
			return oDropdown;
		}

		/// <summary>
		/// These three methods are implemented in the Menus, Input and World parts. Build calls
		/// them in the order BuildMenus, BuildInput, BuildWorld.
		/// </summary>
		static partial void BuildMenus(GameObject oRoot);
		static partial void BuildInput(GameObject oRoot);
		static partial void BuildWorld(GameObject oRoot);
		#endregion
	}
}
