using UnityEngine;

/// <summary>
/// The loading panel, faded in before a level loads and out when it has started.
/// </summary>
public class Loading : MonoBehaviour
{
    #region Methods
    public void FadeIn(bool bFlag)
    {
    }

    public void FadeOut()
    {
    }
    #endregion

    #region Properties
    /// <summary>
    /// True while a fade runs.
    /// </summary>
    public bool IsFading
    {
        get { return false; }
    }
    #endregion
}
