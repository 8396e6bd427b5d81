using UnityEngine;

/// <summary>
/// Helpers for pointing into the world: the object under a screen point and rays to planes.
/// </summary>
public static class Misc
{
    #region Statics
    /// <summary>
    /// The plane that taps are projected on: z = 0, facing the camera.
    /// </summary>
    private static readonly Plane s_oInputPlane = new Plane(Vector3.back, Vector3.zero);
    #endregion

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
    /// The T component of the nearest object hit by the main camera's ray through the screen point,
    /// on the layers and within the distance; null when nothing is hit or the hit object has no T.
    /// </summary>
    public static T GetSelectedObject<T>(Vector3 v3ScreenPoint, LayerMask lmLayer, float fDistance) where T : Component
    {
        RaycastHit oHit;
        if (Physics.Raycast(Camera.main.ScreenPointToRay(v3ScreenPoint), out oHit, fDistance, lmLayer))
        {
            return oHit.collider.GetComponent<T>();
        }
        return null;
    }

    /// <summary>
    /// The main camera's ray through the screen point and where it meets the plane; null when it does
    /// not meet it in front of the camera.
    /// </summary>
    public static RayAndDistance GetRayToPlane(Plane oPlane, Vector3 v3ScreenPoint)
    {
        Ray oRay = Camera.main.ScreenPointToRay(v3ScreenPoint);
        float fDistance;
        if (oPlane.Raycast(oRay, out fDistance))
        {
            RayAndDistance oResult = new RayAndDistance();
            oResult.m_oRay = oRay;
            oResult.m_fRayDistance = fDistance;
            return oResult;
        }
        return null;
    }

    /// <summary>
    /// Where the main camera's ray through the screen point meets the input plane (z = 0); all
    /// components float.MinValue when it does not.
    /// </summary>
    public static Vector3 GetPointOnInputPlane(Vector3 v3ScreenPoint)
    {
        RayAndDistance oRay = GetRayToPlane(s_oInputPlane, v3ScreenPoint);
        return oRay != null ? oRay.m_oRay.GetPoint(oRay.m_fRayDistance) : Vector3.one * float.MinValue;
    }
    #endregion
}
