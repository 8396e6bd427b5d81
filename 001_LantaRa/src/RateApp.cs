using UnityEngine;

/// <summary>
/// Asks the app store to show its rating prompt (the store decides whether and when it shows).
/// </summary>
public class RateApp : MonoBehaviour
{
    #region Methods
    public void RateThisAppDialog()
    {
        UnityEngine.iOS.Device.RequestStoreReview();
    }
    #endregion
}
