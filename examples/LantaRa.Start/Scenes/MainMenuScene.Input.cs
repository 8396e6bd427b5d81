// The input part of the main menu scene; LevelScene.Input.cs uses JoinInput too.
using System.Collections.Generic;
using LantaRa.InputSystem;
using UnityEngine;
using UnityEngine.EventSystems;

namespace LantaRa.Start
{
	public static partial class MainMenuScene
	{
		#region Methods
		static partial void BuildInput(GameObject oRoot)
		{
			JoinInput(oRoot);
			LinkButtons(oRoot);
			SceneKit.Links(oRoot, false, "PlayButton", "StoryButton", "OptionsButton", "AchievementsButton", "FacebookButton",
				"TwitterButton", "ExitButton");
			SceneKit.Links(oRoot, false, "ContinueButton", "NewGameButton", "NewGameBackButton");
			SceneKit.Links(oRoot, true, "InputTouchButton", "InputGamepadButton");

			// The cursor shown for touch only, so that the pad drives the menus otherwise.
			CursorManager oCursorManager = SceneKit.Add<CursorManager>("CursorManager", oRoot);
			SceneKit.Set(oCursorManager, "m_oInputManager", Object.FindObjectOfType<InputManager>(),
				"m_oGUI_MainMenu", Object.FindObjectOfType<GUI_MainMenu>(), "m_oGUI_Options", Object.FindObjectOfType<GUI_Options>());

			// The graphic settings' screen-mode buttons, with their cursor and tooltip.
			SceneKit.Set(GameObject.Find("FullscreenButton").AddComponent<CursorSelect>(), "m_oCursorManager", oCursorManager,
				"m_eToolTipKey", LocalizationKey.LOC_TIP_FULLSCREEN);
			SceneKit.Set(GameObject.Find("WindowedButton").AddComponent<CursorSelect>(), "m_oCursorManager", oCursorManager,
				"m_eToolTipKey", LocalizationKey.LOC_TIP_WINDOWED);
		}

		/// <summary>
		/// The pad's links between the buttons both scenes hold: the advice's, the options' and their language panel's.
		/// </summary>
		internal static void LinkButtons(GameObject oRoot)
		{
			SceneKit.Links(oRoot, true, "AdviceYesButton", "AdviceNoButton");
			SceneKit.Links(oRoot, false, "SoundButton", "MusicButton", "OptionsTouchButton", "OptionsGamepadButton", "InvertYButton",
				"LanguageButton", "InputTutorialButton", "CreditsButton", "LegalButton", "CloudSaveButton", "GraphicSettingsButton",
				"OptionsBackButton");
			List<string> asLanguages = new List<string>();
			foreach (LanguageCode eCode in System.Enum.GetValues(typeof(LanguageCode)))
			{
				asLanguages.Add("Flag_" + eCode);
			}
			asLanguages.Add("LanguageBackButton");
			SceneKit.Links(oRoot, false, asLanguages.ToArray());
			SceneKit.Links(oRoot, false, "ResolutionDropdown", "AntialiasingDropdown", "QualityDropdown", "FullscreenButton",
				"GraphicSettingsCloseButton");
			SceneKit.Links(oRoot, true, "FullscreenButton", "WindowedButton");
		}

		/// <summary>
		/// Gives the input module the dispatcher, the game's Commands and Settings and the controllers (touch, mouse,
		/// keyboard, joystick), and each controller its DOWN, UP, TAPUP and STICK input types.
		/// </summary>
		internal static void JoinInput(GameObject oRoot)
		{
			InputManager oInput = Object.FindObjectOfType<InputManager>();
			PlatformPointerInputModule oModule = Object.FindObjectOfType<PlatformPointerInputModule>();
			BaseInputController[] aoControllers =
			{
				oInput.GetComponent<TouchInputController>(), oInput.GetComponent<MouseInputController>(),
				oInput.GetComponent<KeyboardInputController>(), oInput.GetComponent<JoystickInputController>()
			};
			foreach (BaseInputController oController in aoControllers)
			{
				GameObject oTypes = SceneKit.Child(oController.GetType().Name + "Types", oInput.gameObject);
				SceneKit.Set(oController, "m_aoInputTypes", new BaseInputType[]
				{
					oTypes.AddComponent<DownInputType>(), oTypes.AddComponent<UpInputType>(),
					oTypes.AddComponent<TapUpInputType>(), oTypes.AddComponent<StickInputType>()
				});
			}
			SceneKit.Set(oModule, "m_oInputDispatcher", oInput.InputDispatcher, "m_oSettings", InputAssets.CreateSettings(),
				"m_oCommands", InputAssets.CreateCommands(), "m_aoInputControllers", aoControllers);
		}
		#endregion
	}
}
