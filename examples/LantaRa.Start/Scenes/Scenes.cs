// The start's scene table: which builder the engine stand-in runs for which scene name.
using UnityEngine;

namespace LantaRa.Start
{
	/// <summary>
	/// Registers the game's scenes with the engine stand-in: the main menu under Savenames.MainMenu, the level builder
	/// for every other name ("Level_01" is where a new game begins), the input test scene under TestScene.mk_sName.
	/// </summary>
	public static class Scenes
	{
		#region Methods
		public static void Register()
		{
			EngineHost.RegisterScene(Savenames.MainMenu, MainMenuScene.Build);
			EngineHost.RegisterScene(TestScene.mk_sName, TestScene.Build);
			EngineHost.RegisterFallbackScene(LevelScene.Build);
		}
		#endregion
	}
}
