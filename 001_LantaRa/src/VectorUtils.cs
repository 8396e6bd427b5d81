using UnityEngine;

/// <summary>
/// Vector helpers.
/// </summary>
public static class VectorUtils
{
    #region Methods
    /// <summary>
    /// The signed angle in degrees from v3From to v3To, turning around v3Axis: positive when the turn
    /// is counter-clockwise seen from the tip of the axis (from up towards left about forward gives
    /// +90).
    /// </summary>
    public static float Angle(Vector3 v3From, Vector3 v3Axis, Vector3 v3To)
    {
        float fAngle = Vector3.Angle(v3From, v3To);
        return Vector3.Dot(v3Axis, Vector3.Cross(v3From, v3To)) < 0f ? -fAngle : fAngle;
    }
    #endregion
}
