using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Something that reacts when the sun's ray hits it: the reactions set in the Inspector run on each
/// hit.
/// </summary>
public class SunReactiveElement : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// False keeps the ray from switching this object's collider back on after a trace.
    /// </summary>
    [SerializeField]
    private bool m_bCanManipulateCollider = true;

    [SerializeField]
    private UnityEvent m_oOnHitBySun = new UnityEvent();
    #endregion

    #region Methods
    /// <summary>
    /// True when the ray may change this object's collider.
    /// </summary>
    public bool CanManipulateCollider()
    {
        return m_bCanManipulateCollider;
    }

    public void HitBySun(Vector3 v3Point)
    {
        m_oOnHitBySun.Invoke();
    }
    #endregion
}
