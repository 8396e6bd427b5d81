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
		/// leaves Start for Play once a key skips the intro film, and the first play's respawn fades the loading panel
		/// out; no frame throws.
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
			EngineHost.PressKey(KeyCode.Space);
			Run(2f);

			Assert.Equal("Level_01", SceneManager.GetActiveScene().name);
			Assert.True(Find<GameManager>().GameStarted);
			Assert.Null(Find<Loading>());
			Assert.Empty(m_asErrors);
		}
	}
}
