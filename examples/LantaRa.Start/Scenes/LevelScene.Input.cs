// The input part of the level scenes.
using LantaRa.InputSystem;
using UnityEngine;

namespace LantaRa.Start
{
	public static partial class LevelScene
	{
		#region Methods
		/// <summary>
		/// The input module's setup (as in the main menu) and the virtual stick's GUI on the StickManager: a base
		/// (VirtualStick) shown where the stick's touch began, with its knob (VirtualStickKnob).
		/// </summary>
		static partial void BuildInput(GameObject oRoot)
		{
			MainMenuScene.JoinInput(oRoot);
			MainMenuScene.LinkButtons(oRoot);
			SceneKit.Links(oRoot, false, "ResumeButton", "PauseOptionsButton", "PauseMapButton", "InputTutorialPauseButton", "BackToMenuButton");
			StickManager oStickManager = Object.FindObjectOfType<StickManager>();
			RectTransform oBase = SceneKit.Add<RectTransform>("VirtualStick", oRoot);
			RectTransform oKnob = SceneKit.Add<RectTransform>("VirtualStickKnob", oBase.gameObject);
			SceneKit.Set(oStickManager.gameObject.AddComponent<StickGUIInterface>(), "m_oStickManager", oStickManager,
				"m_oBase", oBase, "m_oKnob", oKnob);
		}
		#endregion
	}
}
