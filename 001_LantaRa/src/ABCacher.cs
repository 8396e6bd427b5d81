using System.Collections;
using UnityEngine;

/// <summary>
/// Caches the game's downloadable content, one after the other, through the engine's
/// download-and-cache call; GUI_Cacher shows how far it has got.
/// </summary>
public class ABCacher : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Where the content is, each piece under its name.
    /// </summary>
    [SerializeField]
    private string m_sContentURL;

    [SerializeField]
    private string[] m_asContent;

    [SerializeField]
    private int m_iVersion = 1;

    private float m_fCachingRatio;
    #endregion

    #region Monobehaviour events
    private void Start()
    {
        StartCoroutine(CacheContent());
    }
    #endregion

    #region Methods
    /// <summary>
    /// A piece that fails is reported and counted as done, so the rest still caches.
    /// </summary>
    private IEnumerator CacheContent()
    {
        for (int i = 0; i < m_asContent.Length; i++)
        {
            WWW oDownload = WWW.LoadFromCacheOrDownload(m_sContentURL + "/" + m_asContent[i], m_iVersion);
            while (!oDownload.isDone)
            {
                m_fCachingRatio = (i + oDownload.progress) / m_asContent.Length;
                yield return null;
            }
            if (oDownload.error != null)
            {
                Debug.LogWarning("ABCacher - " + m_asContent[i] + " was not cached: " + oDownload.error);
            }
        }
        m_fCachingRatio = 1f;
    }
    #endregion

    #region Properties
    /// <summary>
    /// How much of the content is cached, from 0 to 1.
    /// </summary>
    public float CachingRatio
    {
        get { return m_fCachingRatio; }
    }
    #endregion
}
