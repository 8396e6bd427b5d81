// Tests of the menus, settings and game services in the start's scenes.
using System;
using System.Reflection;
using DarkTonic.MasterAudio;
using LantaRa.Start;
using TBR;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace LantaRa.Tests
{
	/// <summary>
	/// Drives the main menu and level scenes on the test host. It checks menu panels, options that
	/// persist, graphic settings, cloud save, story chapters, the advice dialog, pad and mouse
	/// navigation, and level audio. Most tests set save keys first, load a scene, then act through
	/// clicks, key presses, pad axes and mouse positions, each followed by a short Run so the UI
	/// and its animations advance. Shown here is GameObject.Find, so it sees only active objects
	/// and needs exact names. Variation reads a MasterAudio group's first source to check playing
	/// and volume. Restart quits through the menu and rebuilds the host on the same data path, so
	/// only saved data carries over.
	/// </summary>
	public class MenusTests : GameTest
	{
		#region Helpers
		private static bool Shown(string sName)
		{
			// Exact name match on active objects only, so a hidden panel reads as not shown.
			return GameObject.Find(sName) != null;
		}

		private static T Get<T>(string sObject) where T : Component
		{
			return GameObject.Find(sObject).GetComponent<T>();
		}

		private static AudioSource Variation(string sGroup)
		{
			// Looks only at Sources[0], the group's first variation.
			return MasterAudio.GetGroupInfo(sGroup).Sources[0].Source;
		}

		private static object Field(object oTarget, string sField)
		{
			// Reads a non-public instance field declared on the target's own type.
			// GetType().GetField does not return private fields declared on a base class.
			return oTarget.GetType().GetField(sField, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(oTarget);
		}

		private static string Advice()
		{
			// Body text of the advice dialog, used to tell which question is open.
			return Get<Text>("AdviceContent").text;
		}

		private void Key(string sKey)
		{
			// Key names are the engine's input names, such as "escape" or "joystick 1 button 0".
			// The 0.05 s run lets the press be read.
			EngineHost.PressKey(sKey);
			Run(0.05f);
		}

		/// <summary>
		/// The pad's stick pushed that way and back (x, y), or its A button pressed and let go.
		/// </summary>
		private void Pad(float fX, float fY)
		{
			// Axis 0 is x and axis 1 is y. Both go back to 0 after one 0.05 s run, so each call
			// counts as a single push.
			EngineHost.SetAxis("joystick 1 analog 0", fX);
			EngineHost.SetAxis("joystick 1 analog 1", fY);
			Run(0.05f);
			EngineHost.SetAxis("joystick 1 analog 0", 0f);
			EngineHost.SetAxis("joystick 1 analog 1", 0f);
			Run(0.05f);
		}

		/// <summary>
		/// The mouse pressed and let go where that shown button stands.
		/// </summary>
		private void PressWhere(string sButton)
		{
			// The mouse goes to the button's transform position, so the press lands on whatever is
			// topmost there, even another panel.
			EngineHost.SetMousePosition(GameObject.Find(sButton).transform.position);
			Run(0.05f);
			EngineHost.PressKey(KeyCode.Mouse0);
			Run(0.1f);
		}

		private void PadA()
		{
			EngineHost.PressKey("joystick 1 button 0");
			Run(0.1f);
		}

		private static string Selected()
		{
			// The EventSystem's current selection, which pad navigation moves, or null when
			// nothing is selected.
			GameObject oSelected = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
			return oSelected != null ? oSelected.name : null;
		}

		/// <summary>
		/// Ends this start as the player does (Exit, yes), then starts anew on the same data folder.
		/// </summary>
		private void Restart()
		{
			Click("ExitButton");
			Click("AdviceYesButton");
			// The quit must be requested before the host is reset.
			Assert.True(EngineHost.IsQuitRequested);
			// After the reset, the data path is set back and the scenes registered again, so the
			// next load reads the files saved by the first start.
			EngineHost.Reset();
			EngineHost.PersistentDataPath = m_sDataPath;
			Scenes.Register();
			LoadScene(Savenames.MainMenu);
		}
		#endregion

		#region Main menu
		[Fact]
		public void PlayWithoutSaveAsksInputTypeSavesItAndLoadsLevel01()
		{
			LoadScene(Savenames.MainMenu);
			Assert.True(Click("PlayButton"));
			Assert.True(Shown("InputChoice"));
			// Play with no save marks a save as available at once, before any input type is
			// chosen.
			Assert.Equal((int)ESave.YES, SaveLoad.GetInt("SavegameAvailable", 0));

			Assert.True(Click("InputTouchButton"));
			Assert.Equal((int)InputType.TOUCH, SaveLoad.GetInt(TrampPlayerInput.TouchInputTypeKey, 0));
			// The choice saves TOUCH and starts a fade. The scene stays the menu until the fade
			// and the intro key have passed.
			Assert.Equal(Savenames.MainMenu, SceneManager.GetActiveScene().name);
			Assert.True(Find<Loading>().IsFading);
			Run(2f);
			EngineHost.PressKey(KeyCode.Space);
			Run(2f);
			Assert.Equal("Level_01", SceneManager.GetActiveScene().name);
			Assert.True(Find<GameManager>().GameStarted);
			// Loading is gone once the level has started.
			Assert.Null(Find<Loading>());
			Assert.Empty(m_asErrors);
		}

		/// <summary>
		/// The mouse's left button pressed and let go over the Play button clicks it: the input choice shows. Pressed
		/// over Options and let go over Play, it clicks neither.
		/// </summary>
		[Fact]
		public void AMousePressAndReleaseOverPlayClicksIt()
		{
			LoadScene(Savenames.MainMenu);
			// Held over Options and released over Play, the press clicks neither. The full press
			// that follows, with the mouse still over Play, opens the input choice.
			EngineHost.SetMousePosition(GameObject.Find("OptionsButton").transform.position);
			Run(0.05f);
			EngineHost.HoldKey(KeyCode.Mouse0);
			Run(0.05f);
			EngineHost.SetMousePosition(GameObject.Find("PlayButton").transform.position);
			Run(0.05f);
			EngineHost.ReleaseKey(KeyCode.Mouse0);
			Run(0.1f);
			Assert.False(Shown("OptionsPanel"));
			Assert.False(Shown("InputChoice"));

			EngineHost.PressKey(KeyCode.Mouse0);
			Run(0.1f);
			Assert.True(Shown("InputChoice"));
		}

		/// <summary>
		/// A panel shown over the menu takes a press on its empty part: with the options open, a press where the Twitter
		/// button stands beneath opens nothing while one on the sound button switches it; beside the Exit question's
		/// buttons, on the Facebook button beneath, a press answers nothing and opens nothing.
		/// </summary>
		[Fact]
		public void AnOpenPanelTakesAPressOnItsEmptyPart()
		{
			LoadScene(Savenames.MainMenu);
			Click("OptionsButton");
			// The options panel lies over the link button, so the press opens no URL and the panel
			// stays open.
			PressWhere("TwitterButton");
			Assert.Empty(EngineHost.OpenedUrls);
			Assert.True(Shown("OptionsPanel"));
			// The sound button is part of the panel, so the press switches sound off.
			PressWhere("SoundButton");
			Assert.True(Shown("SoundOff"));

			Click("OptionsBackButton");
			Run(0.3f);
			Click("ExitButton");
			// The exit question lies over another link button. A press beside its answers opens no
			// URL, leaves the question open and requests no quit.
			PressWhere("FacebookButton");
			Assert.Empty(EngineHost.OpenedUrls);
			Assert.Equal(LocalizationManager.GetKeyText(LocalizationKey.LOC_ADV_EXIT), Advice());
			Assert.False(EngineHost.IsQuitRequested);
		}

		[Fact]
		public void PlayWithSaveContinuesTheLatestLevel()
		{
			// With a save and a latest level stored, Play shows the new game or continue choice
			// instead of the input choice.
			SaveLoad.SetInt("SavegameAvailable", (int)ESave.YES);
			SaveLoad.SetString(Savenames.LatestPlayedLevel, "Level_03");
			LoadScene(Savenames.MainMenu);
			Click("PlayButton");
			Assert.True(Shown("NewGame"));
			Assert.False(Shown("InputChoice"));

			Click("ContinueButton");
			Run(2f);
			Assert.Equal("Level_03", SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void MasksFollowSavedPowers_NewGameAndExitAskFirst()
		{
			// The masks of the sun and the rift, the first two along the way, taken in play.
			Options.SetMusicOn(false);
			SaveLoad.SetInt("FirstPlayCinematic", 1);
			SaveLoad.SetInt(TrampPlayerInput.TouchInputTypeKey, (int)InputType.TOUCH);
			LoadScene("Level_01");
			Run(0.5f);
			// Walking to 12.5 takes the masks in play. The latest level is then set to Level_04
			// directly.
			WalkTo(12.5f);
			SaveLoad.SetInt("SavegameAvailable", (int)ESave.YES);
			SaveLoad.SetString(Savenames.LatestPlayedLevel, "Level_04");
			LoadScene(Savenames.MainMenu);
			// The menu's masks follow the saved powers: white for the rift, which was taken, gray
			// for rain, and no earthquake effect.
			Assert.Equal(Color.white, Get<Image>("MaskRift").color);
			Assert.Equal(Color.gray, Get<Image>("MaskRain").color);
			Assert.False(Shown("MaskEarthquakeFX"));

			Click("PlayButton");
			Click("NewGameButton");
			// New game asks first, so the rift power stays ACTIVE until yes.
			Assert.Equal(LocalizationManager.GetKeyText(LocalizationKey.LOC_ADV_NEWGAME), Advice());
			Assert.Equal((int)EMask.ACTIVE, SaveLoad.GetInt(Savenames.GodPowerPrefix + EPower.RIFT, 0));
			Click("AdviceYesButton");
			// Yes clears the powers and sets the latest level back to Level_01. The music setting,
			// off, is kept.
			Assert.Equal(0, SaveLoad.GetInt(Savenames.GodPowerPrefix + EPower.RIFT, 0));
			Assert.Equal("Level_01", SaveLoad.GetString(Savenames.LatestPlayedLevel, null));
			Assert.False(Options.IsMusicOn());
			Assert.True(Shown("InputChoice"));

			// Exit also asks, and only yes requests the quit.
			Click("ExitButton");
			Assert.Equal(LocalizationManager.GetKeyText(LocalizationKey.LOC_ADV_EXIT), Advice());
			Assert.False(EngineHost.IsQuitRequested);
			Click("AdviceYesButton");
			Assert.True(EngineHost.IsQuitRequested);
		}

		/// <summary>
		/// An achievement's progress outlives a new game: a portal taken, New game and yes, the achievements dialog still
		/// shows it, and the new game's level takes its count back from it.
		/// </summary>
		[Fact]
		public void AchievementsOutliveANewGame()
		{
			SaveLoad.SetInt("FirstPlayCinematic", 1);
			SaveLoad.SetInt(TrampPlayerInput.TouchInputTypeKey, (int)InputType.TOUCH);
			LoadScene("Level_01");
			Run(0.5f);
			// Holding up for 0.5 s at x -5 counts one USE_PORTALS.
			WalkTo(-5f);
			EngineHost.HoldKey(KeyCode.UpArrow);
			Run(0.5f);
			EngineHost.ReleaseKey(KeyCode.UpArrow);
			// Back to the menu through pause and yes, with 1 s for the menu to load.
			Click("PauseButton");
			Click("BackToMenuButton");
			Click("AdviceYesButton");
			Run(1f);

			Click("PlayButton");
			Click("NewGameButton");
			Click("AdviceYesButton");
			Run(0.5f);
			Assert.True(Click("AchievementsButton"));
			// After the new game's yes, the dialog still lists one portal against the stat's
			// maximum.
			Assert.Contains("USE_PORTALS: 1 / " + Statistics.GetStatsMaxProgress(AchievementType.USE_PORTALS), Advice());
			Click("AdviceYesButton");
			Run(0.5f);
			Click("InputTouchButton");
			Run(4f);
			Assert.Equal("Level_01", SceneManager.GetActiveScene().name);
			// In the new game's level, the saved Save_USE_PORTALS count is 1 again.
			Assert.Equal(1f, SaveLoad.GetFloat("Save_USE_PORTALS", 0f));
		}

		/// <summary>
		/// The pad's invert Y is a setting: chosen in the options, it outlives New game and yes, and the new game's level
		/// takes it up.
		/// </summary>
		[Fact]
		public void ThePadsInvertYOutlivesANewGame()
		{
			SaveLoad.SetInt("SavegameAvailable", (int)ESave.YES);
			// A pad name makes the gamepad options available.
			EngineHost.SetJoystickNames("Xbox Controller");
			LoadScene(Savenames.MainMenu);
			Click("OptionsButton");
			Click("OptionsGamepadButton");
			Click("InvertYButton");
			Click("OptionsBackButton");
			Click("PlayButton");
			Click("NewGameButton");
			Click("AdviceYesButton");
			Run(0.5f);
			Click("InputGamepadButton");
			Run(2f);
			// Button 0 is pressed once the level has loaded; 4 s more for the level to run.
			EngineHost.PressKey("joystick 1 button 0");
			Run(4f);
			Assert.Equal("Level_01", SceneManager.GetActiveScene().name);
			// The level's active pad reads LeftStickUp as inverted, the setting chosen in the
			// menu.
			Assert.True(Find<LantaRa.InputSystem.JoystickInputController>().CurrentActiveJoystick.IsAxisInverted(InControl.InputControlType.LeftStickUp));
		}

		[Fact]
		public void OptionsSoundMusicInputInvertYAndLanguageAreKeptAcrossAStart()
		{
			EngineHost.SetJoystickNames("Xbox Controller");
			LoadScene(Savenames.MainMenu);
			// The menu plays the mx_level_01 group as its music.
			AudioSource oMusic = Variation("mx_level_01");
			Assert.True(oMusic.isPlaying);
			Click("OptionsButton");
			Click("MusicButton");
			Assert.False(oMusic.isPlaying);
			Assert.True(Shown("MusicOff"));
			// Sound off is clicked here but only checked after the restart.
			Click("SoundButton");
			Click("CreditsButton");
			Assert.True(Shown("CreditsText"));
			Click("CreditsCloseButton");
			Run(0.3f);
			Assert.False(Shown("CreditsText"));

			// Choosing the gamepad saves JOYSTICK at once. With sound off, the click still plays,
			// at volume 0.
			Click("OptionsGamepadButton");
			Assert.Equal((int)InputType.JOYSTICK, SaveLoad.GetInt(TrampPlayerInput.TouchInputTypeKey, 0));
			Assert.Equal(0f, Variation("sfx_gui_click").volume);
			Assert.True(Variation("sfx_gui_click").isPlaying);
			Assert.True(Shown("InvertYButton"));
			Click("InvertYButton");
			Assert.True(Get<Toggle>("InvertYToggle").isOn);
			Assert.True(Find<LantaRa.InputSystem.JoystickInputController>().CurrentActiveJoystick.IsAxisInverted(InControl.InputControlType.LeftStickUp));
			// Choosing touch hides the invert Y button.
			Click("OptionsTouchButton");
			Assert.False(Shown("InvertYButton"));

			Click("LanguageButton");
			Click("Flag_Spanish");
			Assert.Equal(LanguageCode.Spanish, LocalizationManager.CurrentLanguage);
			Assert.Equal("Flag_Spanish", Get<Image>("CurrentLanguage").sprite.name);

			// After a full quit and a new start on the same data, the music stays off, the exit
			// text is Spanish, and both off marks and the Spanish flag show.
			Restart();
			Assert.False(Variation("mx_level_01").isPlaying);
			Assert.Equal("¿Salir del juego?", LocalizationManager.GetKeyText(LocalizationKey.LOC_ADV_EXIT));
			Click("OptionsButton");
			Assert.True(Shown("MusicOff"));
			Assert.True(Shown("SoundOff"));
			Assert.Equal("Flag_Spanish", Get<Image>("CurrentLanguage").sprite.name);
		}

		[Fact]
		public void GraphicSettingsApplyAndSaveOnClose_CrossingWidth1920AsksFirst()
		{
			LoadScene(Savenames.MainMenu);
			Click("OptionsButton");
			Click("GraphicSettingsButton");
			Assert.True(Shown("GraphicSettingsPanel"));
			Program.Choose("AntialiasingDropdown 4x");
			Program.Choose("QualityDropdown Medium");
			Click("WindowedButton");
			// Closing the panel applies and saves each change: antialiasing 4, medium quality, and
			// windowed stored as Fullscreen 0.
			Click("GraphicSettingsCloseButton");
			Assert.Equal(4, SaveLoad.GetInt("Antialiasing", -1));
			Assert.Equal(4, QualitySettings.antiAliasing);
			Assert.Equal((int)QualityLevel.MEDIUM, SaveLoad.GetInt("Quality", -1));
			Assert.Equal(QualityLevel.MEDIUM, Quality.QualityLevel);
			Assert.Equal(0, SaveLoad.GetInt("Fullscreen", -1));
			Assert.False(Screen.fullScreen);

			Click("GraphicSettingsButton");
			Program.Choose("ResolutionDropdown 1600x900 60Hz");
			// Going from width 1920 to 1600 asks first. The width stays 1920 until yes, then the
			// resolution is saved as 3 and a quit is requested.
			Click("GraphicSettingsCloseButton");
			Assert.Equal(LocalizationManager.GetKeyText(LocalizationKey.LOC_ADV_NEWRESOLUTION), Advice());
			Assert.Equal(1920, Screen.width);
			Click("AdviceYesButton");
			Assert.Equal(1600, Screen.width);
			Assert.Equal(3, SaveLoad.GetInt("Resolution", -1));
			Assert.True(EngineHost.IsQuitRequested);
		}

		/// <summary>
		/// The options' Cloud button, with a save in the platform's cloud, asks; yes takes the cloud save over the local
		/// one and the story menu shows its chapters.
		/// </summary>
		[Fact]
		public void ACloudSaveIsTakenOverTheLocalOneOnYes()
		{
			// One chapter flag is set locally and another chapter is in the cloud file. After yes,
			// MEMORY_1 reads 0, so the cloud save replaces the local one.
			SaveLoad.SetInt(StoryChapterName.MEMORY_1.ToString(), 1);
			Steamworks.SteamworksHost.PutCloudFile("savegame", System.Text.Encoding.UTF8.GetBytes("i\tMEMORY_2\t1\n"));
			try
			{
				LoadScene(Savenames.MainMenu);
				Click("OptionsButton");
				Click("CloudSaveButton");
				Assert.Equal(LocalizationManager.GetKeyText(LocalizationKey.LOC_ADV_CLOUDSAVE), Advice());
				Click("AdviceYesButton");
				Assert.Equal(0, SaveLoad.GetInt(StoryChapterName.MEMORY_1.ToString(), 0));
				Assert.Equal(1, SaveLoad.GetInt(StoryChapterName.MEMORY_2.ToString(), 0));
				Click("OptionsBackButton");
				Click("StoryButton");
				Assert.True(Get<Button>("StoryChapter2Button").interactable);
			}
			finally
			{
				// The cloud file is cleared even when an assert fails, so it does not reach other
				// tests.
				Steamworks.SteamworksHost.ClearCloud();
			}
		}

		/// <summary>
		/// The main menu caches the content from the content folder over frames: the cacher's fill grows and its glows
		/// come on at a third and two thirds.
		/// </summary>
		[Fact]
		public void TheMainMenuCachesTheContentAndItsFillGrows()
		{
			LoadScene(Savenames.MainMenu);
			// The fill is under a third at load. After 0.1 s it is between a third and two thirds,
			// with the medium glow. After 0.3 s in all it is full, with the major glow.
			Image oFill = Get<Image>("CacherFill");
			Assert.True(oFill.fillAmount < 0.33f);
			Assert.False(Shown("CacherMediumGlow"));
			Run(0.1f);
			Assert.InRange(oFill.fillAmount, 0.33f, 0.66f);
			Assert.True(Shown("CacherMediumGlow"));
			Assert.False(Shown("CacherMajorGlow"));
			Run(0.2f);
			Assert.Equal(1f, oFill.fillAmount);
			Assert.True(Shown("CacherMajorGlow"));
			// No line in m_asLog may start with ABCacher.
			Assert.Empty(m_asLog.FindAll(delegate (string sLine) { return sLine.StartsWith("ABCacher"); }));
		}

		[Fact]
		public void CreditsScrollPauseWhileAKeyIsHeldAndLoop()
		{
			LoadScene(Savenames.MainMenu);
			Click("OptionsButton");
			Click("CreditsButton");
			GUI_Credits oCredits = Find<GUI_Credits>();
			RectTransform oRect = oCredits.GetComponent<RectTransform>();
			int iLoops = 0;
			oCredits.OnCreditsScrollFinished += delegate { iLoops++; };
			// The credits' y grows by 500 to 560 in the first second. Holding Space freezes them.
			// After release, 3.5 s more end one scroll and start again below the frozen point.
			float fStart = oRect.anchoredPosition.y;
			Run(1f);
			float fScrolled = oRect.anchoredPosition.y;
			Assert.InRange(fScrolled - fStart, 500f, 560f);
			EngineHost.HoldKey(KeyCode.Space);
			Run(1f);
			Assert.Equal(fScrolled, oRect.anchoredPosition.y);
			EngineHost.ReleaseKey(KeyCode.Space);
			Run(3.5f);
			Assert.Equal(1, iLoops);
			Assert.True(oRect.anchoredPosition.y < fScrolled);
		}

		[Fact]
		public void StoryMenuUnlocksMarksSeenCountsAndPlaysVoiceOver()
		{
			// Intro and chapter 1 unlocked, with 2 memories unseen.
			SaveLoad.SetInt(StoryChapterName.MEMORY_INTRO.ToString(), 1);
			SaveLoad.SetInt(StoryChapterName.MEMORY_1.ToString(), 1);
			SaveLoad.SetInt(GameManager.KeyUnseenMemory, 2);
			LoadScene(Savenames.MainMenu);
			Click("StoryButton");
			Assert.True(Get<Button>("StoryChapter1Button").interactable);
			Assert.False(Get<Button>("StoryChapter2Button").interactable);
			Assert.Equal("2", Get<Text>("UnseenCounter").text);

			// Opening chapter 1 plays its voice-over, stores MEMORY_1_Seen and drops the counter
			// to 1. Opening it again leaves the counter at 1, so each chapter counts once.
			Click("StoryChapter1Button");
			Assert.True(Shown("Chapter_MEMORY_1"));
			Assert.True(Variation("vo_memory_1_EN").isPlaying);
			Assert.Equal(1, SaveLoad.GetInt("MEMORY_1_Seen", 0));
			Assert.Equal("1", Get<Text>("UnseenCounter").text);
			Click("ChapterCloseButton");
			Assert.False(Shown("Chapter_MEMORY_1"));
			Assert.False(Variation("vo_memory_1_EN").isPlaying);
			Click("StoryChapter1Button");
			Assert.Equal("1", Get<Text>("UnseenCounter").text);
			Click("ChapterCloseButton");
		}

		/// <summary>
		/// While a chapter's voice-over plays the menu's sounds go down; closing the chapter brings them back.
		/// </summary>
		[Fact]
		public void TheOtherSoundsGoDownWhileAVoiceOverPlays()
		{
			SaveLoad.SetInt(StoryChapterName.MEMORY_1.ToString(), 1);
			LoadScene(Savenames.MainMenu);
			Click("StoryButton");
			Click("StoryChapter1Button");
			Assert.True(Variation("vo_memory_1_EN").isPlaying);
			// During the voice-over the click sound is below 0.5 while the voice stays at 1.
			// Closing the chapter puts the click back at 1.
			Assert.True(Variation("sfx_gui_click").volume < 0.5f);
			Assert.Equal(1f, Variation("vo_memory_1_EN").volume);
			Click("ChapterCloseButton");
			Assert.Equal(1f, Variation("sfx_gui_click").volume);
		}

		[Fact]
		public void ClosedChapterNoLongerScrollsWithThePad()
		{
			EngineHost.SetJoystickNames("Xbox Controller");
			SaveLoad.SetInt(TrampPlayerInput.TouchInputTypeKey, (int)InputType.JOYSTICK);
			SaveLoad.SetInt(StoryChapterName.MEMORY_1.ToString(), 1);
			LoadScene(Savenames.MainMenu);
			Click("StoryButton");
			Click("StoryChapter1Button");
			// GetComponentInChildren checks the chapter object itself first.
			RectTransform oText = GameObject.Find("Chapter_MEMORY_1").GetComponentInChildren<RectTransform>();
			string sVertical = Find<JoystickNavigation>().Vertical;
			// The axis named by JoystickNavigation.Vertical, held at -1 for 0.5 s, scrolls the
			// text past 100.
			EngineHost.SetAxis(sVertical, -1f);
			Run(0.5f);
			float fScrolled = oText.anchoredPosition.y;
			Assert.True(fScrolled > 100f);

			EngineHost.SetAxis(sVertical, 0f);
			// After closing, pushing the other way must leave the text exactly where it was.
			Click("ChapterCloseButton");
			EngineHost.SetAxis(sVertical, 1f);
			Run(0.5f);
			Assert.Equal(fScrolled, oText.anchoredPosition.y);
		}

		[Fact]
		public void AdviceShowsItsTextsAndAnswersOnce()
		{
			LoadScene(Savenames.MainMenu);
			int iCalls = 0;
			bool bAnswer = false;
			// The callback counts its calls and keeps the answer it gets.
			Find<GUI_Advice>().ShowAdvice("Title", "Text", delegate (bool bChoice) { iCalls++; bAnswer = bChoice; }, false);
			Run(0.05f);
			Assert.Equal("Title", Get<Text>("AdviceTitle").text);
			Assert.Equal("Text", Advice());
			Assert.True(Shown("AdviceYesButton"));
			Assert.False(Shown("AdviceNoButton"));

			Click("AdviceYesButton");
			// Closing after the answer must not call back again: one call, answer true.
			Find<GUI_Advice>().CloseAdvice(false);
			Assert.Equal(1, iCalls);
			Assert.True(bAnswer);
			Run(0.3f);
			Assert.False(Shown("AdvicePanel"));
		}

		[Fact]
		public void EscapeAsksToQuitClosesAdviceAndPanelsWaitsAndStopsOnceInputIsAsked()
		{
			// A player who chose touch (mouse and keyboard) before: the cursor is shown, Escape is taken.
			SaveLoad.SetInt(TrampPlayerInput.TouchInputTypeKey, (int)InputType.TOUCH);
			LoadScene(Savenames.MainMenu);
			// The first Escape asks to quit. A second one at once leaves the question open. After
			// 0.5 s Escape closes it, and no quit is requested.
			Key("escape");
			Assert.Equal(LocalizationManager.GetKeyText(LocalizationKey.LOC_ADV_EXIT), Advice());
			Assert.True(Shown("AdvicePanel"));
			Key("escape");
			Assert.True(Shown("AdvicePanel"));
			Run(0.5f);
			Key("escape");
			Run(0.3f);
			Assert.False(Shown("AdvicePanel"));
			Assert.False(EngineHost.IsQuitRequested);

			// The achievements dialog has only its Yes, which Escape takes.
			Run(0.5f);
			Click("AchievementsButton");
			Run(0.5f);
			Key("escape");
			Run(0.3f);
			Assert.False(Shown("AdvicePanel"));

			Run(0.5f);
			// Escape closes the options panel the same way, once its opening time has passed.
			Click("OptionsButton");
			Run(0.5f);
			Key("escape");
			Run(0.3f);
			Assert.False(Shown("OptionsPanel"));

			Run(0.5f);
			// Once the input choice is asked, Escape neither closes it nor opens the exit
			// question.
			Click("PlayButton");
			Run(0.5f);
			Key("escape");
			Assert.True(Shown("InputChoice"));
			Assert.False(Shown("AdvicePanel"));
		}

		[Fact]
		public void AnimatorClipsSoundsButtonColoursAndNavigation()
		{
			EngineHost.SetJoystickNames("Xbox Controller");
			SaveLoad.SetInt(TrampPlayerInput.TouchInputTypeKey, (int)InputType.TOUCH);
			LoadScene(Savenames.MainMenu);
			Click("OptionsButton");
			Assert.True(Shown("OptionsPanel"));
			// Opening plays the zoom-in sound and the panel's animation. On closing, the panel is
			// still there after 0.1 s and gone by 0.3 s, with the zoom-out sound.
			Assert.True(Variation("sfx_gui_zoom_in").isPlaying);
			Assert.True(Get<Animation>("OptionsPanel").isPlaying);
			Click("OptionsBackButton");
			Run(0.1f);
			Assert.True(Shown("OptionsPanel"));
			Run(0.2f);
			Assert.False(Shown("OptionsPanel"));
			Assert.True(Variation("sfx_gui_zoom_out").isPlaying);

			Click("OptionsButton");
			GUI_InputButtonTransition oGamepad = Get<GUI_InputButtonTransition>("OptionsGamepadButton");
			Image oBackground = Get<Image>("OptionsGamepadButton");
			Assert.Equal(GUI_ButtonColors.Background, oBackground.color);
			// Hover colours follow the mouse: highlighted 0.2 s after it moves over the button,
			// plain 0.2 s after it moves away.
			EngineHost.SetMousePosition(oGamepad.transform.position);
			Run(0.2f);
			Assert.Equal(GUI_ButtonColors.BackgroundHighlight, oBackground.color);
			EngineHost.SetMousePosition(Vector3.zero);
			Run(0.2f);
			Assert.Equal(GUI_ButtonColors.Background, oBackground.color);
			Click("OptionsTouchButton");
			Assert.True(Variation("sfx_gui_click").isPlaying);

			GUI_ButtonNavigation oPlay = Get<GUI_ButtonNavigation>("PlayButton");
			GUI_ButtonNavigation oContinue = ((GUI_ButtonNavigation)Field(Find<GUI_MainMenu>(), "m_oNewGameFirstSelectable"));
			GUI_ButtonNavigation oStory = Get<GUI_ButtonNavigation>("StoryButton");
			// Play's next-down link points to the new game's first selectable, whose own link
			// points to Story. GetNextButton(2) follows both links to Story, while
			// GetNextButton(1) gives null here.
			EngineHost.SetField(oPlay, "m_oNextButtonDown", oContinue);
			EngineHost.SetField(oContinue, "m_oNextButtonDown", oStory);
			Assert.Same(oStory, oPlay.GetNextButton(2));
			Assert.Null(oPlay.GetNextButton(1));
		}

		[Fact]
		public void ToolTipShowsTextBesideTheMouseAndHidesWhileADropdownIsOpen()
		{
			SaveLoad.SetInt(TrampPlayerInput.TouchInputTypeKey, (int)InputType.TOUCH);
			LoadScene(Savenames.MainMenu);
			Click("OptionsButton");
			Click("GraphicSettingsButton");
			// Hovering the full screen button: no tooltip after 0.1 s, its text after 0.3 s, with
			// the tooltip pivoted at (0, 0.5).
			EngineHost.SetMousePosition(GameObject.Find("FullscreenButton").transform.position);
			Run(0.1f);
			Image oImage = Get<Image>("ToolTipImage");
			Assert.False(oImage.enabled);
			Run(0.2f);
			Assert.Equal("Play in full screen", Get<Text>("ToolTipText").text);
			Assert.True(oImage.enabled);
			Assert.Equal(new Vector2(0f, 0.5f), ToolTip.Instance.GetComponent<RectTransform>().pivot);

			GUI_DropdownNavigation oDropdown = Find<GUI_DropdownNavigation>();
			// Opening the dropdown hides the tooltip and choosing an item brings it back. Moving
			// the mouse to (1500, 500) hides it.
			Click(oDropdown.name);
			Assert.False(oImage.enabled);
			Click("Item 1: 1600x900 60Hz");
			Assert.True(oImage.enabled);
			EngineHost.SetMousePosition(new Vector3(1500f, 500f, 0f));
			Run(0.05f);
			Assert.False(oImage.enabled);

			// In a scene without a tooltip, a button with a tooltip is hovered and clicked as any other.
			UnityEngine.Object.Destroy(GameObject.Find("ToolTipCanvas"));
			EngineHost.SetMousePosition(GameObject.Find("WindowedButton").transform.position);
			Run(0.3f);
			EngineHost.PressKey(KeyCode.Mouse0);
			Run(0.1f);
			Assert.True(Get<GUI_InputButtonTransition>("WindowedButton").Selected);
			Assert.True(m_asErrors.Count == 0, string.Join("\n", m_asErrors));
		}

		[Fact]
		public void OneItemDropdownScrollsToTheTop()
		{
			LoadScene(Savenames.MainMenu);
			ChooseTheGamepadInTheOptions();
			Scrollbar oScrollbar = null;
			// A one-item dropdown built in code. After one 0.05 s run, its list's scrollbar must
			// read 1.
			EngineHost.Build(delegate
			{
				GameObject oObject = new GameObject("OneItemDropdown");
				Dropdown oDropdown = oObject.AddComponent<Dropdown>();
				oDropdown.options = new System.Collections.Generic.List<Dropdown.OptionData> { new Dropdown.OptionData("1920x1080 60Hz") };
				// The navigation gets the scene's JoystickNavigation through its private field.
				EngineHost.SetField(oObject.AddComponent<GUI_DropdownNavigation>(), "m_oJoystickNavigation", Find<JoystickNavigation>());
				GameObject oList = new GameObject("List");
				oList.transform.SetParent(oObject.transform, false);
				oScrollbar = oList.AddComponent<Scrollbar>();
				GameObject oItem = new GameObject("Item");
				oItem.transform.SetParent(oList.transform, false);
				oItem.AddComponent<Toggle>();
				oItem.AddComponent<GUI_DropdownItemNavigation>();
			});
			Run(0.05f);
			Assert.Equal(1f, oScrollbar.value);
		}

		[Fact]
		public void PadAloneGoesFromPlayThroughTheInputChoiceToTheGamepadButton()
		{
			EngineHost.SetJoystickNames("Xbox One Controller");
			SaveLoad.SetInt(TrampPlayerInput.TouchInputTypeKey, (int)InputType.JOYSTICK);
			LoadScene(Savenames.MainMenu);
			// With JOYSTICK saved and a pad named, the cursor is hidden and Play starts selected.
			Assert.False(Cursor.visible);
			Assert.Equal("PlayButton", Selected());
			// Down selects Story and up returns to Play. A opens the input choice with touch
			// selected, right moves to the gamepad button, and A loads Level_01 with JOYSTICK
			// saved.
			Pad(0f, -1f);
			Assert.Equal("StoryButton", Selected());
			Pad(0f, 1f);
			PadA();
			Assert.Equal("InputTouchButton", Selected());
			Pad(1f, 0f);
			Assert.Equal("InputGamepadButton", Selected());
			PadA();
			Run(2f);
			Assert.Equal("Level_01", SceneManager.GetActiveScene().name);
			Assert.Equal((int)InputType.JOYSTICK, SaveLoad.GetInt(TrampPlayerInput.TouchInputTypeKey, 0));
		}

		[Fact]
		public void Mistake_SavedLanguageThatIsNoLanguageCodeFallsBackToEnglish()
		{
			// A saved language that is no LanguageCode reads as English. SetSavedLanguage then
			// writes "English" back.
			SaveLoad.SetString(LocalizationManager.LanguageKey, "Klingon");
			Assert.Equal(LanguageCode.English, LocalizationManager.CurrentLanguage);
			Assert.Equal("Quit the game?", LocalizationManager.GetKeyText(LocalizationKey.LOC_ADV_EXIT));
			LocalizationManager.SetSavedLanguage();
			Assert.Equal("English", SaveLoad.GetString(LocalizationManager.LanguageKey, null));
		}
		#endregion

		#region Level
		[Fact]
		public void LevelMusicCrossFadesToGodModeMusicDucksForVoiceOverAndFollowsTheMusicSwitch()
		{
			SaveLoad.SetInt("FirstPlayCinematic", 1);
			LoadScene("Level_02a");
			Run(1.5f);
			AudioSource oLevel = Variation("mx_level_02a");
			Assert.True(oLevel.isPlaying);
			Assert.Equal(1f, oLevel.volume);

			// God mode plays the transition sound. Within 1.5 s the level music stops and the god
			// music is at full volume; finishing god mode reverses this.
			Find<MaskManager>().StartGodMode();
			Run(0.05f);
			Assert.True(Variation("sfx_transition").isPlaying);
			Run(1.5f);
			Assert.False(oLevel.isPlaying);
			Assert.Equal(1f, Variation("mx_god_mode").volume);
			Find<MaskManager>().FinishGodMode();
			Run(1.5f);
			Assert.True(oLevel.isPlaying);
			Assert.False(Variation("mx_god_mode").isPlaying);

			GameManager oGameManager = Find<GameManager>();
			// A voice-over fading in stops the level music, and fading it out brings the music
			// back.
			oGameManager.PlayVOFadeIn("vo_memory_1_EN", 0.5f);
			Run(1f);
			Assert.True(Variation("vo_memory_1_EN").isPlaying);
			Assert.False(oLevel.isPlaying);
			oGameManager.StopVOFadeOut(0.5f);
			Run(1f);
			Assert.False(Variation("vo_memory_1_EN").isPlaying);
			Assert.True(oLevel.isPlaying);

			// The music switch sets the level music volume to 0 at once. Switched back, it is 1
			// after 0.1 s.
			Find<GUI_Options>().OnMusicClick();
			Assert.Equal(0f, oLevel.volume);
			Find<GUI_Options>().OnMusicClick();
			Run(0.1f);
			Assert.Equal(1f, oLevel.volume);
		}

		[Fact]
		public void Mistake_EscapeWithNoPanelOpenInALevelDoesNothing_InThePauseMenuItResumes()
		{
			SaveLoad.SetInt("FirstPlayCinematic", 1);
			SaveLoad.SetInt(TrampPlayerInput.TouchInputTypeKey, (int)InputType.TOUCH);
			LoadScene("Level_01");
			Run(1f);
			// Escape with only the HUD open shows neither the pause menu nor the exit question.
			Key("escape");
			Assert.True(Shown("HumanGUI"));
			Assert.False(Shown("PauseMenu"));
			Assert.False(Shown("AdvicePanel"));

			Click("PauseButton");
			Assert.True(Shown("PauseMenu"));
			// In the pause menu, after its 0.5 s opening, Escape closes it.
			Run(0.5f);
			Key("escape");
			Run(0.3f);
			Assert.False(Shown("PauseMenu"));
		}

		[Fact]
		public void IntroFilmPlaysOnFirstPlayAndEndsAfter26Seconds()
		{
			// No FirstPlayCinematic key is set, so the level plays its intro film.
			SceneManager.LoadScene("Level_01");
			Run(1f);
			Assert.True(Shown("IntroImage"));
			MovieTexture oIntro = (MovieTexture)Get<RawImage>("IntroImage").texture;
			Assert.True(oIntro.isPlaying);
			// The film's sound is the clip of the level music group's source.
			Assert.Same(oIntro.audioClip, Variation("mx_level_01").clip);
			// Showing the film unlocks MEMORY_INTRO and counts one unseen memory.
			Assert.Equal(1, SaveLoad.GetInt(StoryChapterName.MEMORY_INTRO.ToString(), 0));
			Assert.Equal(1, SaveLoad.GetInt(GameManager.KeyUnseenMemory, 0));

			// 26 s more end the film and start the level music.
			Run(26f);
			Assert.False(Shown("IntroImage"));
			Assert.False(oIntro.isPlaying);
			Assert.True(Variation("mx_level_01").isPlaying);
		}

		/// <summary>
		/// The story menu's intro stays locked until a first play has shown the film of the chosen language (Spanish
		/// here); back in the menu it replays that film, counted as seen, and a key ends the replay.
		/// </summary>
		[Fact]
		public void AFirstPlaysIntroFilmInTheChosenLanguageUnlocksTheStoryMenusIntro()
		{
			LoadScene(Savenames.MainMenu);
			Click("StoryButton");
			// The intro is locked before any first play.
			Assert.False(Get<Button>("StoryIntroButton").interactable);
			Click("StoryBackButton");
			Click("OptionsButton");
			Click("LanguageButton");
			Click("Flag_Spanish");
			Click("OptionsBackButton");
			Click("PlayButton");
			Click("InputTouchButton");
			Run(2f);
			Assert.True(Shown("IntroImage"));
			MovieTexture oIntro = (MovieTexture)Get<RawImage>("IntroImage").texture;
			// With Spanish chosen, the first play shows the Spanish film.
			Assert.Equal("TBR_INTRO_SPANISH", oIntro.name);
			Assert.Same(oIntro.audioClip, Variation("mx_level_01").clip);
			// Space ends the film; then back to the menu through pause and yes.
			Key("space");
			Run(4f);
			Click("PauseButton");
			Click("BackToMenuButton");
			Click("AdviceYesButton");
			Run(2f);

			Click("StoryButton");
			// The replay shows the same film, stores MEMORY_INTRO_Seen and shows no unseen badge.
			// Space ends it and hides the story background.
			Assert.True(Click("StoryIntroButton"));
			Assert.True(Shown("StoryIntroImage"));
			Assert.Equal("TBR_INTRO_SPANISH", Get<RawImage>("StoryIntroImage").texture.name);
			Assert.Equal(1, SaveLoad.GetInt(StoryChapterName.MEMORY_INTRO + "_Seen", 0));
			Assert.True(Shown("StoryBackground"));
			Assert.False(Shown("UnseenBadge"));
			Key("space");
			Assert.False(Shown("StoryBackground"));
		}
		#endregion
	}
}
