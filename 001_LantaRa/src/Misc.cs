using UnityEngine;

/// <summary>
/// Helpers for pointing into the world: the object under a screen point and rays to planes.
/// </summary>
public static class Misc
{
    #region Internal classes
    /// <summary>
    /// A ray and how far along it a plane lies.
    /// </summary>
    public class RayAndDistance
    {
        public Ray m_oRay;
        public float m_fRayDistance;
    }
    #endregion

    #region Methods
    /// <summary>
    /// The T component of the object hit under the screen point, on the layers and within the
    /// distance; null when none.
    /// </summary>
    public static T GetSelectedObject<T>(Vector3 v3ScreenPoint, LayerMask lmLayer, float fDistance) where T : Component
    {
        return null;
    }

    /// <summary>
    /// The camera ray through the screen point and where it meets the plane; null when it does not.
    /// </summary>
    public static RayAndDistance GetRayToPlane(Plane oPlane, Vector3 v3ScreenPoint)
    {
        return null;
    }

    /// <summary>
    /// Where the camera ray through the screen point meets the input plane.
    /// </summary>
    public static Vector3 GetPointOnInputPlane(Vector3 v3ScreenPoint)
    {
        return Vector3.zero;
    }
    #endregion
}
