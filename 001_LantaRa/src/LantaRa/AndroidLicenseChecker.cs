using UnityEngine;

namespace LantaRa
{
    /// <summary>
    /// Asks the store's licence server whether this copy is licensed, once, at Start. The answer
    /// is only reported: TBRAndroidLicense keeps its own flag, which nothing sets.
    /// </summary>
    public class AndroidLicenseChecker : MonoBehaviour
    {
        #region Methods
        private void Start()
        {
            Licensing.LicenseServer.CheckAccess(LicenseAnswered);
        }

        private void LicenseAnswered(bool bLicensed)
        {
            if (!bLicensed)
            {
                Debug.LogWarning("AndroidLicenseChecker - the licence server refused this copy.");
            }
        }
        #endregion
    }
}
