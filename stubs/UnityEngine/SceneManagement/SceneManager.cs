// Stand-in for Unity's UnityEngine.SceneManagement (Scene, SceneManager, LoadSceneMode): scenes built by the host.
using System;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	public partial struct Scene
	{
		private readonly string m_sName;

		internal Scene(string sName)
		{
			m_sName = sName;
		}

		public string name
		{
			get { return m_sName; }
		}
	}

	/// <summary>
	/// Loading destroys every object not kept by DontDestroyOnLoad, sets the active scene, runs the builder that the
	/// host registered for the name, then raises sceneLoaded. A load asked for during a frame happens as the frame ends.
	/// </summary>
	public partial class SceneManager
	{
		internal static string s_sActiveScene = "";

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene()
		{
			return new Scene(s_sActiveScene);
		}

		public static void LoadScene(string sceneName)
		{
			EngineHost.RequestScene(sceneName);
		}

		internal static void RaiseSceneLoaded(string sName)
		{
			Action<Scene, LoadSceneMode> oHandler = sceneLoaded;
			if (oHandler != null)
			{
				oHandler(new Scene(sName), LoadSceneMode.Single);
			}
		}

		internal static void Reset()
		{
			s_sActiveScene = "";
			sceneLoaded = null;
		}
	}
}
