using UnityEngine;

/// <summary>
/// Caches the game's downloadable content; GUI_Cacher shows how far it has got. This build ships
/// all its content and downloads none, so everything counts as cached.
/// </summary>
public class ABCacher : MonoBehaviour
{
    #region Properties
    /// <summary>
    /// How much of the content is cached, from 0 to 1.
    /// </summary>
    public float CachingRatio
    {
        get { return 1f; }
    }
    #endregion
}
