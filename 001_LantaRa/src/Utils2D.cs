using UnityEngine;

/// <summary>
/// Screen-space helpers.
/// </summary>
public static class Utils2D
{
    #region Methods
    /// <summary>
    /// The screen position scaled to the screen's size: (0, 0) bottom left, (1, 1) top right.
    /// </summary>
    public static Vector3 ScreenNormalize(Vector3 v3ScreenPos)
    {
        return new Vector3(v3ScreenPos.x / Screen.width, v3ScreenPos.y / Screen.height, 0f);
    }
    #endregion
}
