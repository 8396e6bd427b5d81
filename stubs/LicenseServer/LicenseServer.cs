// Stand-in for the store's licence server, the service that an Android build asks whether this copy was bought (not
// Unity's API, not any library's code; written from the game's LantaRa.AndroidLicenseChecker). There is no store here:
// every check is refused.
using System;

namespace Licensing
{
    public static class LicenseServer
    {
        /// <summary>Answers whether this copy is licensed: always false.</summary>
        public static void CheckAccess(Action<bool> oAnswer)
        {
            oAnswer(false);
        }
    }
}
