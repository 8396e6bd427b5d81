using UnityEngine;

/// <summary>
/// Vector helpers.
/// </summary>
public static class VectorUtils
{
    #region Methods
    /// <summary>
    /// The signed angle in degrees from v3From to v3To, turning around v3Axis.
    /// </summary>
    public static float Angle(Vector3 v3From, Vector3 v3Axis, Vector3 v3To)
    {
        return 0f;
    }
    #endregion
}
