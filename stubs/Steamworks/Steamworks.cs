// Stand-in for Steamworks.NET (namespace Steamworks), the binding of the Steam client's sign-in and ownership
// service. There is no Steam client here: it always refuses (RestartAppIfNecessary answers true, Init false, stats
// are never requested or stored) and no callback is ever run. Not the library's code; written from SteamManager.cs.
using System.Text;

namespace Steamworks
{
    public struct AppId_t
    {
        public static readonly AppId_t Invalid = new AppId_t(0u);

        public uint m_AppId;

        public AppId_t(uint uiValue)
        {
            m_AppId = uiValue;
        }
    }

    public struct GameOverlayActivated_t
    {
        public byte m_bActive;
    }

    public delegate void SteamAPIWarningMessageHook_t(int nSeverity, StringBuilder pchDebugText);

    public abstract class Callback
    {
    }

    /// <summary>
    /// Keeps the function it is made with; with no Steam client, nothing ever calls it.
    /// </summary>
    public sealed class Callback<T> : Callback
    {
        public delegate void DispatchDelegate(T param);

        private readonly DispatchDelegate m_oFunc;

        private Callback(DispatchDelegate oFunc)
        {
            m_oFunc = oFunc;
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            return new Callback<T>(func);
        }
    }

    public static class Packsize
    {
        /// <summary>
        /// The structures here are laid out as this binding expects.
        /// </summary>
        public static bool Test()
        {
            return true;
        }
    }

    public static class DllCheck
    {
        /// <summary>
        /// No native library is loaded, so none can be of the wrong version.
        /// </summary>
        public static bool Test()
        {
            return true;
        }
    }

    public static class SteamAPI
    {
        /// <summary>
        /// The game was not started through a Steam client, so Steam would have to restart it: always true.
        /// </summary>
        public static bool RestartAppIfNecessary(AppId_t unOwnAppID)
        {
            return true;
        }

        /// <summary>
        /// No Steam client is running: always false.
        /// </summary>
        public static bool Init()
        {
            return false;
        }

        public static void RunCallbacks()
        {
        }

        public static void Shutdown()
        {
        }
    }

    public static class SteamClient
    {
        private static SteamAPIWarningMessageHook_t s_oWarningHook;

        public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction)
        {
            s_oWarningHook = pFunction;
        }
    }

    public static class SteamUserStats
    {
        public static bool RequestCurrentStats()
        {
            return false;
        }

        public static bool StoreStats()
        {
            return false;
        }
    }
}
