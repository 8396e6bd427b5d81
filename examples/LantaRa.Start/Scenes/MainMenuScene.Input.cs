// The input part of the main menu scene; LevelScene.Input.cs uses JoinInput too.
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
