using UnityEngine;

/// <summary>
/// Screen-space helpers.
/// </summary>
public static class Utils2D
{
    #region Methods
    /// <summary>
    /// The screen position scaled to the screen's size.
    /// </summary>
    public static Vector3 ScreenNormalize(Vector3 v3ScreenPos)
    {
        return Vector3.zero;
    }
    #endregion
}
