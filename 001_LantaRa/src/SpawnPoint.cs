using UnityEngine;

/// <summary>
/// A place on the level where the tramp comes back after dying, once it has passed there. Needs a
/// trigger collider; the object's name is the spawn point's name for the map and the saves.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Found in the scene when not set.
    /// </summary>
    [SerializeField]
    private RespawnManager m_oRespawnManager;
    #endregion

    #region Unity Methods
    private void Awake()
    {
        if (m_oRespawnManager == null)
        {
            m_oRespawnManager = FindObjectOfType<RespawnManager>();
        }
    }

    private void OnTriggerEnter(Collider oOther)
    {
        m_oRespawnManager.SpawnPointEntered(this, oOther);
    }
    #endregion
}
