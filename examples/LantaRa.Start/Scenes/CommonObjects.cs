// Objects that the main menu and the level scenes both hold: input, loading panel, advice dialog, options, tooltip.
using System.Collections.Generic;
using LantaRa.InputSystem;
using TBR;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LantaRa.Start
{
	/// <summary>
	/// Builders of the objects both scenes share; each returns the main component, the rest is found on it or by type.
	/// </summary>
	public static class CommonObjects
	{
		#region Methods
		/// <summary>
		/// The event system (with the game's input module), the input manager with its controllers and dispatcher, and
		/// the gamepad navigation. The input types, commands and settings are the input part's (LevelScene/MainMenuScene.BuildInput).
		/// </summary>
		public static InputManager BuildInput(GameObject oRoot)
		{
			// The EventSystem and the PlatformPointerInputModule share one object; the EventSystem
			// is kept in a local because the InputManager is handed it further down.
			GameObject oEventSystem = SceneKit.Child("EventSystem", oRoot);
			EventSystem oEvents = oEventSystem.AddComponent<EventSystem>();
			oEventSystem.AddComponent<PlatformPointerInputModule>();

			// The navigation is built before the controllers so that the joystick controller can
			// be given it below.
			JoystickNavigation oNavigation = SceneKit.Add<JoystickNavigation>("JoystickNavigation", oRoot);

			GameObject oInput = SceneKit.Child("InputManager", oRoot);
			// The dispatcher, the four controllers and, last, the manager all go on the one
			// InputManager object; BuildOptions relies on this when it reads the
			// JoystickInputController from the manager's object.
			InputDispatcher oDispatcher = oInput.AddComponent<InputDispatcher>();
			KeyboardInputController oKeyboard = oInput.AddComponent<KeyboardInputController>();
			JoystickInputController oJoystick = oInput.AddComponent<JoystickInputController>();
			MouseInputController oMouse = oInput.AddComponent<MouseInputController>();
			TouchInputController oTouch = oInput.AddComponent<TouchInputController>();
			// Each of the four controllers gets an empty BaseInputType array rather than none; the
			// scene's own input part supplies the types.
			foreach (BaseInputController oController in new BaseInputController[] { oKeyboard, oJoystick, oMouse, oTouch })
			{
				SceneKit.Set(oController, "m_aoInputTypes", new BaseInputType[0]);
			}
			// SceneKit.Set takes the target and then name/value pairs. Here it sets two fields: an
			// empty list of selected objects to ignore, and the navigation built above.
			SceneKit.Set(oJoystick, "m_aoObjSelectedToIgnoreInputEvents", new List<GameObject>(), "m_oJoystickNavigation", oNavigation);

			// The manager is added after every part it references exists, so each value in the Set
			// below is already built. It is the one returned; the rest is reached through it or by
			// type.
			InputManager oManager = oInput.AddComponent<InputManager>();
			SceneKit.Set(oManager, "m_oInputDispatcher", oDispatcher, "m_oEventSystem", oEvents,
				"m_oTouchInputController", oTouch, "m_oMouseInputController", oMouse,
				"m_oKeyboardInputController", oKeyboard, "m_oJoystickInputController", oJoystick);
			return oManager;
		}

		/// <summary>
		/// LevelLoader and Loading on one object, its panel shown as a scene starts.
		/// </summary>
		public static LevelLoader BuildLoader(GameObject oRoot)
		{
			// The black Image is the loading panel that Loading is given. The LevelLoader is
			// returned, and Loading is found by type, as Program.ShownPanels does.
			GameObject oLoader = SceneKit.Child("Loading", oRoot);
			Image oPanel = oLoader.AddComponent<Image>();
			oPanel.color = Color.black;
			LevelLoader oLevelLoader = oLoader.AddComponent<LevelLoader>();
			SceneKit.Set(oLoader.AddComponent<Loading>(), "m_oPanel", oPanel);
			return oLevelLoader;
		}

		/// <summary>
		/// The yes/no dialog, on a canvas over the others: AdviceYesButton and AdviceNoButton close it with that answer.
		/// </summary>
		public static GUI_Advice BuildAdvice(GameObject oRoot)
		{
			GUI_Advice oAdvice = SceneKit.Add<GUI_Advice>("Advice", oRoot);
			// The canvas orders form layers: options 1, the options' overlays 2, advice 3. This
			// puts the dialog above all of them.
			oAdvice.gameObject.AddComponent<Canvas>().sortingOrder = 3;
			GameObject oPanel = SceneKit.Overlay("AdvicePanel", oAdvice.gameObject, true);
			// Both delegates capture the same GUI_Advice, so each button closes that dialog with
			// its answer. Program.Click finds them by these names.
			Button oYes = SceneKit.Button("AdviceYesButton", oPanel, delegate { oAdvice.CloseAdvice(true); });
			Button oNo = SceneKit.Button("AdviceNoButton", oPanel, delegate { oAdvice.CloseAdvice(false); });
			// The panel's GUI_Animator is read back from the object that Overlay made. The yes
			// button carries the GUI_ButtonNavigation given as the first selectable.
			SceneKit.Set(oAdvice, "m_oAdvice", oPanel, "m_oAdviceAnimator", oPanel.GetComponent<GUI_Animator>(),
				"m_txtTitle", SceneKit.Text("AdviceTitle", oPanel), "m_txtContent", SceneKit.Text("AdviceContent", oPanel),
				"m_oBTN_Yes", oYes.gameObject, "m_oBTN_No", oNo.gameObject,
				"m_oFirstSelectable", oYes.gameObject.AddComponent<GUI_ButtonNavigation>());
			return oAdvice;
		}

		/// <summary>
		/// GUI_Options on a canvas over the menus, over its panel OptionsPanel (hidden at Start), with sound, music, input type, invert Y, language,
		/// gamepad tutorial, credits, legal and cloud-save buttons. OptionsButton-like openers are the scene's own.
		/// </summary>
		public static GUI_Options BuildOptions(GameObject oRoot, InputManager oInput)
		{
			// BuildInput must have run first: the navigation is found by type, and the joystick
			// controller is read from the manager's object.
			JoystickNavigation oNavigation = Object.FindObjectOfType<JoystickNavigation>();
			JoystickInputController oJoystick = oInput.GetComponent<JoystickInputController>();
			GUI_Options oOptions = SceneKit.Add<GUI_Options>("Options", oRoot);
			oOptions.gameObject.AddComponent<Canvas>().sortingOrder = 1;
			GameObject oPanel = SceneKit.Overlay("OptionsPanel", oOptions.gameObject, true);

			// The sound and music buttons each get an "Off" image child. Their transitions take
			// the button, the input manager, the button's target graphic as background and that
			// image.
			Button oSound = SceneKit.Button("SoundButton", oPanel, oOptions.OnSoundClick);
			GameObject oSoundOff = SceneKit.Image("SoundOff", oSound.gameObject).gameObject;
			Button oMusic = SceneKit.Button("MusicButton", oPanel, oOptions.OnMusicClick);
			GameObject oMusicOff = SceneKit.Image("MusicOff", oMusic.gameObject).gameObject;
			SceneKit.Set(oSound.gameObject.AddComponent<GUI_AudioButtonTransition>(), "m_kButton", oSound, "m_oInputManager", oInput,
				"m_iBackground", oSound.targetGraphic, "m_iOff", oSoundOff.GetComponent<Image>());
			SceneKit.Set(oMusic.gameObject.AddComponent<GUI_AudioButtonTransition>(), "m_kButton", oMusic, "m_oInputManager", oInput,
				"m_iBackground", oMusic.targetGraphic, "m_iOff", oMusicOff.GetComponent<Image>());

			// Each button passes its InputType as an int. Both also get a
			// GUI_InputButtonTransition through TransitionOn in the final Set.
			Button oTouch = SceneKit.Button("OptionsTouchButton", oPanel, delegate { oOptions.OnInputTap((int)InputType.TOUCH); });
			Button oGamepad = SceneKit.Button("OptionsGamepadButton", oPanel, delegate { oOptions.OnInputTap((int)InputType.JOYSTICK); });

			Button oInvert = SceneKit.Button("InvertYButton", oPanel, oOptions.InvertYAxis);
			// The Toggle sits on a child of the invert button. The transition is given both the
			// Toggle and the joystick controller.
			Toggle oToggle = SceneKit.Add<Toggle>("InvertYToggle", oInvert.gameObject);
			GUI_InvertYAxisButtonTransition oInvertTransition = oInvert.gameObject.AddComponent<GUI_InvertYAxisButtonTransition>();
			SceneKit.Set(oInvertTransition, "m_kButton", oInvert, "m_oInputManager", oInput, "m_oToggle", oToggle,
				"m_oJoystickInputController", oJoystick);

			GameObject oLanguagePanel = SceneKit.Overlay("LanguagePanel", oPanel, true);
			// The language button first plays the panel's animator in and then tells the options.
			// The flags and back button play it out in the same way.
			SceneKit.Button("LanguageButton", oPanel, delegate
			{
				oLanguagePanel.GetComponent<GUI_Animator>().PlayIn();
				oOptions.OpenLanguagePanel();
			});
			List<GUI_Flag> aoFlags = new List<GUI_Flag>();
			GUI_ButtonNavigation oFirstLanguage = null;
			foreach (LanguageCode eCode in System.Enum.GetValues(typeof(LanguageCode)))
			{
				// sCode is a fresh local on each pass, so each flag's delegate selects its own
				// language code.
				string sCode = eCode.ToString();
				Button oFlag = SceneKit.Button("Flag_" + sCode, oLanguagePanel, delegate
				{
					oOptions.OnLanguageSelect(sCode);
					oLanguagePanel.GetComponent<GUI_Animator>().PlayOut();
				});
				SceneKit.Set(oFlag.gameObject.AddComponent<GUI_FlagButtonTransition>(), "m_kButton", oFlag, "m_oInputManager", oInput,
					"m_iBackground", oFlag.targetGraphic);
				// The field is set through an object reference and the result is cast back. This
				// way the stored flag keeps m_eCode whether GUI_Flag is a class or a struct.
				object oFlagData = new GUI_Flag();
				SceneKit.Set(oFlagData, "m_eCode", eCode);
				aoFlags.Add((GUI_Flag)oFlagData);
				// Only the first flag gets a GUI_ButtonNavigation, and it becomes the language
				// menu's first selectable. If LanguageCode has no values, this stays null.
				if (oFirstLanguage == null)
				{
					oFirstLanguage = oFlag.gameObject.AddComponent<GUI_ButtonNavigation>();
				}
			}
			SceneKit.Button("LanguageBackButton", oLanguagePanel, delegate
			{
				oLanguagePanel.GetComponent<GUI_Animator>().PlayOut();
				oOptions.OnLanguageDiscard();
			});

			GameObject oTutorial = SceneKit.Overlay("GamepadTutorial", oPanel, false);
			SceneKit.Button("InputTutorialButton", oPanel, delegate
			{
				oTutorial.GetComponent<GUI_Animator>().PlayIn();
				oOptions.InputTutorialClick();
			});
			Button oTutorialClose = SceneKit.Button("TutorialCloseButton", oTutorial, delegate
			{
				oTutorial.GetComponent<GUI_Animator>().PlayOut();
				oOptions.InputTutorialDiscard();
			});

			// The credits overlay holds a CreditsText child carrying GUI_Credits. Its close
			// button, like the tutorial's, becomes that overlay's first selectable.
			GameObject oCredits = SceneKit.Overlay("Credits", oPanel, true);
			SceneKit.Add<RectTransform>("CreditsText", oCredits).gameObject.AddComponent<GUI_Credits>();
			SceneKit.Button("CreditsButton", oPanel, delegate
			{
				oCredits.GetComponent<GUI_Animator>().PlayIn();
				oOptions.ShowCreditPressed();
			});
			Button oCreditsClose = SceneKit.Button("CreditsCloseButton", oCredits, delegate
			{
				oCredits.GetComponent<GUI_Animator>().PlayOut();
				oOptions.CreditClosePressed();
			});

			SceneKit.Button("LegalButton", oPanel, oOptions.OnLegalClick);
			SceneKit.Button("CloudSaveButton", oPanel, oOptions.OnCloudSaveClick);
			// With order 2, the language panel, tutorial and credits sit above the options canvas
			// (1) and below the advice dialog (3).
			foreach (GameObject oOver in new GameObject[] { oLanguagePanel, oTutorial, oCredits })
			{
				oOver.AddComponent<Canvas>().sortingOrder = 2; // Over the options' buttons, which come after it.
			}

			// The GUI_InputButtonTransition components for the touch and gamepad buttons are
			// created here, inside the call. Each "first selectable" is a GUI_ButtonNavigation
			// added to the button that a menu starts on.
			SceneKit.Set(oOptions, "m_oOptionsObjects", oPanel, "m_oSoundImage", oSoundOff, "m_oMusicImage", oMusicOff,
				"m_oCredits", oCredits, "m_oInputTouch", TransitionOn(oTouch, oInput), "m_oInputVS", TransitionOn(oGamepad, oInput),
				"m_oGamePadTutorial", oTutorial.GetComponent<GUI_Animator>(), "m_oGamepadButton", oGamepad,
				"m_oInvertYAxisButtonTransition", oInvertTransition, "m_oToggleInvetAxes", oInvert.gameObject,
				"m_oLanguagePanel", oLanguagePanel, "m_imgCurrentLanguage", SceneKit.Image("CurrentLanguage", oPanel),
				"m_dFlags", aoFlags.ToArray(),
				"m_oOptionMenuFirstSelectable", oSound.gameObject.AddComponent<GUI_ButtonNavigation>(),
				"m_oLanguageMenuFirstSelectable", oFirstLanguage,
				"m_oInputTutorialFirstSelectable", oTutorialClose.gameObject.AddComponent<GUI_ButtonNavigation>(),
				"m_oCreditsFirstSelectable", oCreditsClose.gameObject.AddComponent<GUI_ButtonNavigation>(),
				"m_oJoystickNavigation", oNavigation, "m_oJoystickInputController", oJoystick);
			return oOptions;
		}

		/// <summary>
		/// The tooltip (Singleton), with its image, text and canvas scaler.
		/// </summary>
		public static ToolTip BuildToolTip(GameObject oRoot)
		{
			GameObject oCanvas = SceneKit.Child("ToolTipCanvas", oRoot);
			// The CanvasScaler sits on the canvas object, the ToolTip on a child of it. Its text
			// child is named ToolTipText, the name Program.PrintPointer looks up to print the
			// tooltip.
			CanvasScaler oScaler = oCanvas.AddComponent<CanvasScaler>();
			ToolTip oToolTip = SceneKit.Add<RectTransform>("ToolTip", oCanvas).gameObject.AddComponent<ToolTip>();
			SceneKit.Set(oToolTip, "m_oImage", SceneKit.Image("ToolTipImage", oToolTip.gameObject),
				"m_oText", SceneKit.Text("ToolTipText", oToolTip.gameObject), "m_oCanvasScaler", oScaler);
			return oToolTip;
		}

		/// <summary>
		/// A GUI_InputButtonTransition on the button (a selectable input choice).
		/// </summary>
		public static GUI_InputButtonTransition TransitionOn(Button oButton, InputManager oInput)
		{
			// A new component is added on every call, so calling this twice on one button leaves
			// two transitions on it.
			GUI_InputButtonTransition oTransition = oButton.gameObject.AddComponent<GUI_InputButtonTransition>();
			SceneKit.Set(oTransition, "m_kButton", oButton, "m_oInputManager", oInput, "m_iBackground", oButton.targetGraphic);
			return oTransition;
		}
		#endregion
	}
}
