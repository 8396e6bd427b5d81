// Stand-in for Steamworks.NET's SteamRemoteStorage (Steam Cloud files). There is no Steam client here, so its cloud
// holds no file: FileExists always answers false and nothing is stored or sent. Not the library's code; written from
// the game's CloudSaveLoadManager.
namespace Steamworks
{
    public static class SteamRemoteStorage
    {
        public static bool FileExists(string pchFile)
        {
            return false;
        }
    }
}
