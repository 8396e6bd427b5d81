using UnityEngine;

/// <summary>
/// Caches the game's downloadable content; GUI_Cacher shows how far it has got.
/// </summary>
public class ABCacher : MonoBehaviour
{
    #region Properties
    /// <summary>
    /// How much of the content is cached, from 0 to 1.
    /// </summary>
    public float CachingRatio
    {
        get { return 0f; }
    }
    #endregion
}
