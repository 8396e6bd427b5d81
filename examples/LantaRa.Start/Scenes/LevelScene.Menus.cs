// The level's menus-and-services part: the MasterAudio sound groups of the level's music, god-mode music,
// menus and memory voice-overs, the Escape/back button, the credits' scrolling start and the language flags.
using System.Collections.Generic;
using UnityEngine;

namespace LantaRa.Start
{
	public static partial class LevelScene
	{
		#region Menus
		static partial void BuildMenus(GameObject oRoot)
		{
			List<string> asMusic = new List<string> { "mx_" + oRoot.name.ToLower(), "mx_god_mode" };
			MainMenuScene.BuildAudio(oRoot, asMusic.ToArray(), new string[] { "sfx_transition", "sfx_gui_click", "sfx_gui_zoom_in", "sfx_gui_zoom_out" },
				MainMenuScene.VoiceOvers().ToArray());

			MainMenuScene.BuildBackButton(oRoot, false, "AdviceYesButton", "CreditsCloseButton", "LanguageBackButton", "TutorialCloseButton",
				"OptionsBackButton", "MapCloseButton", "ResumeButton");

			MainMenuScene.StartCredits(oRoot);
			MainMenuScene.FlagSprites(Object.FindObjectOfType<GUI_Options>());
		}
		#endregion
	}
}
