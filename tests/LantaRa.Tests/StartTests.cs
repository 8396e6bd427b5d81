// The game's start: from the main menu to a level in play.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace LantaRa.Tests
{
	public class StartTests : GameTest
	{
		/// <summary>
		/// Play with no save → input choice → the loading panel fades in, LevelLoader loads Level_01, its GameManager
		/// leaves Start for Play and the first play's respawn fades the loading panel out; no frame throws.
		/// </summary>
		[Fact]
		public void PlayFromTheMainMenuLoadsLevel01AndReachesPlay()
		{
			LoadScene(Savenames.MainMenu);
			Assert.True(Click("PlayButton"));
			Assert.True(Click("InputTouchButton"));
			Assert.Equal(Savenames.MainMenu, SceneManager.GetActiveScene().name);
			Assert.True(Find<Loading>().IsFading);

			Run(2f);

			Assert.Equal("Level_01", SceneManager.GetActiveScene().name);
			Assert.True(Find<GameManager>().GameStarted);
			Assert.Null(Find<Loading>());
			Assert.Empty(m_asErrors);
		}

		/// <summary>
		/// A pad named on the start's first line is there at the first frame: the saved gamepad choice holds (the
		/// cursor hidden, the pad on the menu's first button) instead of falling back to touch.
		/// </summary>
		[Fact]
		public void PadGivenFirstKeepsTheSavedGamepadChoice()
		{
			LantaRa.SaveLoad.SetInt(TBR.TrampPlayerInput.TouchInputTypeKey, (int)TBR.InputType.JOYSTICK);
			LantaRa.SaveLoad.Save(true);
			System.IO.TextReader oIn = System.Console.In;
			System.IO.TextWriter oOut = System.Console.Out;
			System.IO.StringWriter oPrinted = new System.IO.StringWriter();
			System.Console.SetIn(new System.IO.StringReader("pad Xbox One Controller\nwait 0.1\n"));
			System.Console.SetOut(oPrinted);
			try
			{
				LantaRa.Start.Program.Main(new string[] { m_sDataPath });
			}
			finally
			{
				System.Console.SetIn(oIn);
				System.Console.SetOut(oOut);
			}
			Assert.Contains("> start (pad Xbox One Controller)", oPrinted.ToString());
			Assert.Contains("cursor hidden, selected PlayButton", oPrinted.ToString());
			Assert.Equal((int)TBR.InputType.JOYSTICK, LantaRa.SaveLoad.GetInt(TBR.TrampPlayerInput.TouchInputTypeKey, 0));
		}
	}
}
