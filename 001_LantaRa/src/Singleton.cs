using UnityEngine;

/// <summary>
/// Base of a component of which the scene holds one; Instance finds it.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    #region Variables
    private static T s_oInstance;
    #endregion

    #region Properties
    /// <summary>
    /// The scene's T, looked up when first asked for or when the last one was destroyed; null when
    /// the scene has none.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (s_oInstance == null)
            {
                s_oInstance = FindObjectOfType<T>();
            }
            return s_oInstance;
        }
    }
    #endregion
}
