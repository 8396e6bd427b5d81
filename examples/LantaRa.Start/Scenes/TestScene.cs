// The input test scene ("InputTest") as the start builds it, loaded when its name follows the data folder on the start's
// command line.
using LantaRa.InputSystem;
using UnityEngine;

namespace LantaRa.Start
{
	/// <summary>
	/// Builds the game's input test scene: the input manager with the test components on it (Test registers its
	/// callbacks twice, TestManager switches human and god state every 6 s, TestJoystick draws the pad's diagnostics),
	/// and AnimationEventsError on an Animator whose "Trigger" takes it from Jump to Ladder.
	/// </summary>
	public static class TestScene
	{
		#region Constants
		public const string mk_sName = "InputTest";
		#endregion

		#region Methods
		public static void Build(string sName)
		{
			GameObject oRoot = SceneKit.Child(sName, null);
			InputManager oInput = CommonObjects.BuildInput(oRoot);
			MainMenuScene.JoinInput(oRoot);
			SceneKit.Set(oInput.gameObject.AddComponent<Test>(), "m_iRegisterCount", 2);
			oInput.gameObject.AddComponent<TestManager>();
			oInput.gameObject.AddComponent<TestJoystick>();

			Animator oAnimator = SceneKit.Add<Animator>("AnimationEventsError", oRoot);
			oAnimator.AddControllerState("Jump");
			oAnimator.AddControllerState("Ladder");
			oAnimator.AddControllerTransition("Jump", "Trigger", "Ladder");
			oAnimator.gameObject.AddComponent<AnimationEventsError>();
		}
		#endregion
	}
}
