using UnityEngine;

/// <summary>
/// Asks the app store to show its rating prompt.
/// </summary>
public class RateApp : MonoBehaviour
{
    #region Methods
    public void RateThisAppDialog()
    {
    }
    #endregion
}
