using UnityEngine;

/// <summary>
/// Something that reacts when the sun's ray hits it.
/// </summary>
public class SunReactiveElement : MonoBehaviour
{
    #region Methods
    /// <summary>
    /// True when the ray may change this object's collider.
    /// </summary>
    public bool CanManipulateCollider()
    {
        return false;
    }

    public void HitBySun(Vector3 v3Point)
    {
    }
    #endregion
}
