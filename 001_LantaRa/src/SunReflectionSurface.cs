using UnityEngine;

/// <summary>
/// A surface that reflects the sun's ray along its reflection transform.
/// </summary>
public class SunReflectionSurface : MonoBehaviour
{
    #region Variables
    [SerializeField]
    private Transform m_trReflection;
    #endregion

    #region Methods
    public void ShowReflectionEffect()
    {
    }
    #endregion

    #region Properties
    public Transform Reflection
    {
        get { return m_trReflection; }
    }
    #endregion
}
