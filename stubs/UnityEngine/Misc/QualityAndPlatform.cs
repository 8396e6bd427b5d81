// Stand-in for Unity's QualitySettings quality level, Application.isMobilePlatform and UnityEngine.iOS.Device's store
// review request: values kept; this host is a desktop with no app store.
namespace UnityEngine
{
    public sealed partial class QualitySettings
    {
        private static int s_iQualityLevel = 2;

        /// <summary>The index of the level in use (this project's levels: 0, 1, 2; the highest at first).</summary>
        public static int GetQualityLevel()
        {
            return s_iQualityLevel;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            s_iQualityLevel = index;
        }
    }

    public sealed partial class Application
    {
        /// <summary>The host is a desktop.</summary>
        public static bool isMobilePlatform
        {
            get { return false; }
        }
    }
}

namespace UnityEngine.iOS
{
    public static class Device
    {
        /// <summary>Asks the app store for its rating prompt. There is no app store here: no prompt is shown (false).</summary>
        public static bool RequestStoreReview()
        {
            return false;
        }
    }
}
