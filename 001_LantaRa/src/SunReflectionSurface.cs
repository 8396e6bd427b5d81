using UnityEngine;

/// <summary>
/// A surface that reflects the sun's ray along its reflection transform (the ray leaves along the
/// transform's down axis) and plays its effect while it reflects.
/// </summary>
public class SunReflectionSurface : MonoBehaviour
{
    #region Variables
    [SerializeField]
    private Transform m_trReflection;

    [SerializeField]
    private ParticleSystem m_oReflectionEffect;
    #endregion

    #region Methods
    public void ShowReflectionEffect()
    {
        if (m_oReflectionEffect != null && !m_oReflectionEffect.isPlaying)
        {
            m_oReflectionEffect.Play();
        }
    }
    #endregion

    #region Properties
    public Transform Reflection
    {
        get { return m_trReflection; }
    }
    #endregion
}
