// The main menu's menus-and-services part: the MasterAudio sound groups the menus play (the options' music
// source among them), the Escape/back button, the credits' scrolling start, the language flags and the story
// chapters' scroll limits.
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

namespace LantaRa.Start
{
	public static partial class MainMenuScene
	{
		#region Menus
		/// <summary>
		/// The menu music group of GUI_Options (mx_level_01), which also plays level 1.
		/// </summary>
		private const string mk_sMenuMusic = "mx_level_01";

		private static readonly string[] mk_asGuiSounds = { "sfx_gui_click", "sfx_gui_zoom_in", "sfx_gui_zoom_out" };

		static partial void BuildMenus(GameObject oRoot)
		{
			MasterAudio oAudio = BuildAudio(oRoot, new string[] { mk_sMenuMusic }, mk_asGuiSounds, VoiceOvers().ToArray());
			GUI_Options oOptions = Object.FindObjectOfType<GUI_Options>();
			SceneKit.Set(oOptions, "m_oMusicSource", oAudio.transform.Find(mk_sMenuMusic).GetComponentInChildren<AudioSource>());
			FlagSprites(oOptions);

			// Each chapter scrolls up to 400 units with the pad.
			GUI_StoryMenu oStory = Object.FindObjectOfType<GUI_StoryMenu>();
			float[] afLimits = new float[System.Enum.GetValues(typeof(StoryChapterName)).Length - 1];
			for (int i = 0; i < afLimits.Length; i++)
			{
				afLimits[i] = 400f;
			}
			SceneKit.Set(oStory, "m_afScrollLimits", afLimits);

			BuildBackButton(oRoot, true, "AdviceYesButton", "CreditsCloseButton", "LanguageBackButton", "TutorialCloseButton",
				"GraphicSettingsCloseButton", "OptionsBackButton", "StoryBackButton", "NewGameBackButton");

			StartCredits(oRoot);
			BuildCacher();
		}

		/// <summary>
		/// The content cacher on the main menu's screen, its fill and two glows. The content server is a folder on this
		/// machine: $LANTARA_CONTENT, else the start's Content folder (blank placeholder files).
		/// </summary>
		private static void BuildCacher()
		{
			string sFolder = System.Environment.GetEnvironmentVariable("LANTARA_CONTENT");
			if (string.IsNullOrEmpty(sFolder))
			{
				sFolder = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Content");
			}
			GameObject oCacher = SceneKit.Child("Cacher", GameObject.Find("MainMenuComponents"));
			ABCacher oABCacher = oCacher.AddComponent<ABCacher>();
			SceneKit.Set(oABCacher, "m_sContentURL", "file://" + System.IO.Path.GetFullPath(sFolder),
				"m_asContent", new string[] { "levels", "memories", "music" });
			SceneKit.Set(oCacher.AddComponent<GUI_Cacher>(), "m_kCacher", oABCacher, "m_imgFiller", SceneKit.Image("CacherFill", oCacher),
				"m_oMediumGlow", SceneKit.Child("CacherMediumGlow", oCacher), "m_oMajorGlow", SceneKit.Child("CacherMajorGlow", oCacher));
		}

		/// <summary>
		/// The story voice-overs: GUI_StoryMenu plays m_asStoryVO[i] + "EN" (the names MainMenuScene gives).
		/// </summary>
		internal static List<string> VoiceOvers()
		{
			List<string> asVO = new List<string>();
			foreach (StoryChapterName eName in System.Enum.GetValues(typeof(StoryChapterName)))
			{
				if (eName != StoryChapterName.MEMORY_INTRO)
				{
					asVO.Add("vo_" + eName.ToString().ToLower() + "_EN");
				}
			}
			return asVO;
		}

		/// <summary>
		/// The scene's MasterAudio with one group per name (one variation each): music loops, sounds last a second,
		/// voice-overs ten.
		/// </summary>
		internal static MasterAudio BuildAudio(GameObject oRoot, string[] asMusic, string[] asSounds, string[] asVoiceOvers)
		{
			MasterAudio oAudio = SceneKit.Add<MasterAudio>("MasterAudio", oRoot);
			foreach (string sMusic in asMusic)
			{
				AudioSource oSource = SceneKit.Add<AudioSource>("Variation", SceneKit.Child(sMusic, oAudio.gameObject));
				oSource.clip = Clip(sMusic, 120f);
				oSource.loop = true;
			}
			foreach (string sSound in asSounds)
			{
				SceneKit.Add<AudioSource>("Variation", SceneKit.Child(sSound, oAudio.gameObject)).clip = Clip(sSound, 1f);
			}
			foreach (string sVO in asVoiceOvers)
			{
				SceneKit.Add<AudioSource>("Variation", SceneKit.Child(sVO, oAudio.gameObject)).clip = Clip(sVO, 10f);
			}
			return oAudio;
		}

		/// <summary>
		/// The back button manager; Escape clicks the first shown of the named buttons (after the advice's No, so a dialog
		/// with only its Yes, the first named, closes with it).
		/// </summary>
		internal static BackButtonManager BuildBackButton(GameObject oRoot, bool bMainMenu, params string[] asButtons)
		{
			List<GameObject> aoButtons = new List<GameObject>();
			foreach (string sName in asButtons)
			{
				foreach (Button oButton in oRoot.GetComponentsInChildren<Button>(true))
				{
					if (oButton.name == sName)
					{
						aoButtons.Add(oButton.gameObject);
					}
				}
			}
			BackButtonManager oBack = SceneKit.Add<BackButtonManager>("BackButtonManager", oRoot);
			SceneKit.Set(oBack, "m_bMainMenu", bMainMenu, "m_oButtonToTouch", aoButtons);
			return oBack;
		}

		/// <summary>
		/// The credits start one screen below their end (GUI_Credits loops from its start to minus it), two seconds a page.
		/// </summary>
		internal static void StartCredits(GameObject oRoot)
		{
			GUI_Credits oCredits = oRoot.GetComponentInChildren<GUI_Credits>(true);
			oCredits.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -Screen.height);
			SceneKit.Set(oCredits, "m_fTimePerPage", 2f);
		}

		/// <summary>
		/// A sprite for each language flag of the options ("Flag_" and the language).
		/// </summary>
		internal static void FlagSprites(GUI_Options oOptions)
		{
			System.Reflection.FieldInfo oField = typeof(GUI_Options).GetField("m_dFlags", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			GUI_Flag[] aoFlags = (GUI_Flag[])oField.GetValue(oOptions);
			for (int i = 0; i < aoFlags.Length; i++)
			{
				Sprite oSprite = new Sprite();
				oSprite.name = "Flag_" + aoFlags[i].LanguageCode;
				object oFlag = aoFlags[i];
				EngineHost.SetField(oFlag, "m_txtFlag", oSprite);
				aoFlags[i] = (GUI_Flag)oFlag;
			}
		}

		private static AudioClip Clip(string sName, float fLength)
		{
			AudioClip oClip = new AudioClip();
			oClip.name = sName;
			EngineHost.SetField(oClip, "m_fLength", fLength);
			return oClip;
		}
		#endregion
	}
}
