// Stand-in for Unity's UnityEngine.Time: the clock that EngineHost.Step advances.
namespace UnityEngine
{
	public sealed partial class Time
	{
		#region Fields
		internal static float s_fDeltaTime;
		internal static float s_fUnscaledDeltaTime;
		internal static float s_fTime;
		internal static float s_fUnscaledTime;
		internal static float s_fFixedDeltaTime = 0.02f;
		internal static float s_fTimeScale = 1f;
		internal static int s_iFrameCount;
		#endregion

		#region Properties
		public static float deltaTime
		{
			get { return s_fDeltaTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return s_fUnscaledDeltaTime; }
		}

		public static float time
		{
			get { return s_fTime; }
		}

		public static float unscaledTime
		{
			get { return s_fUnscaledTime; }
		}

		/// <summary>The host's clock does not stop, so this is the unscaled time.</summary>
		public static float realtimeSinceStartup
		{
			get { return s_fUnscaledTime; }
		}

		/// <summary>FixedUpdate runs once a frame, so the host sets this to the frame's scaled step.</summary>
		public static float fixedDeltaTime
		{
			get { return s_fFixedDeltaTime; }
			set { s_fFixedDeltaTime = value; }
		}

		public static float timeScale
		{
			get { return s_fTimeScale; }
			set { s_fTimeScale = value; }
		}

		public static int frameCount
		{
			get { return s_iFrameCount; }
		}
		#endregion

		internal static void Reset()
		{
			s_fDeltaTime = 0f;
			s_fUnscaledDeltaTime = 0f;
			s_fTime = 0f;
			s_fUnscaledTime = 0f;
			s_fFixedDeltaTime = 0.02f;
			s_fTimeScale = 1f;
			s_iFrameCount = 0;
		}
	}
}
