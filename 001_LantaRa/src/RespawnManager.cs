using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using LantaRa;

/// <summary>
/// Keeps the last spawn point fired on the level and brings the tramp back there.
/// </summary>
public class RespawnManager : MonoBehaviour
{
    #region Events
    public event Action OnRespawn;
    public event Action OnSpawnPointFired;
    #endregion

    #region Variables
    /// <summary>
    /// Found in the scene when not set, as BaseComponent does.
    /// </summary>
    [SerializeField]
    private Keeper m_oKeeper;

    /// <summary>
    /// The level's spawn points; all of the scene's when not set. Their object names are the names
    /// the map and the saves use.
    /// </summary>
    [SerializeField]
    private SpawnPoint[] m_aoSpawnPoints;

    /// <summary>
    /// How long the dead tramp stays down (input off) before it comes back.
    /// </summary>
    [SerializeField]
    private float m_fRespawnDelay = 1f;

    private SpawnPoint m_oLastSpawnPointFired = null;

    /// <summary>
    /// Where the scene put the tramp: the place of a start with no spawn point reached.
    /// </summary>
    private Vector3 m_v3StartPosition;
    private Quaternion m_qStartRotation;
    #endregion

    #region Unity Methods
    private void Awake()
    {
        if (m_oKeeper == null)
        {
            m_oKeeper = FindObjectOfType<Keeper>();
        }

        if (m_aoSpawnPoints == null || m_aoSpawnPoints.Length == 0)
        {
            m_aoSpawnPoints = FindObjectsOfType<SpawnPoint>();
        }
    }

    private void Start()
    {
        m_v3StartPosition = m_oKeeper.TrampTransform.position;
        m_qStartRotation = m_oKeeper.TrampTransform.rotation;
    }
    #endregion

    #region Methods
    /// <summary>
    /// True once a spawn point of this level was fired or loaded; with none the game restarts.
    /// </summary>
    public bool CanBeRespawned()
    {
        return m_oLastSpawnPointFired != null;
    }

    /// <summary>
    /// Input goes off; after the respawn delay the tramp is back at the last spawn point fired,
    /// the world restores its state and the GameManager takes over again.
    /// </summary>
    public void Respawn()
    {
        m_oKeeper.InputSystem.DeactivateInput();
        StartCoroutine(RespawnAfterDelay());
    }

    private IEnumerator RespawnAfterDelay()
    {
        yield return new WaitForSeconds(m_fRespawnDelay);

        PlaceTramp(m_oLastSpawnPointFired.transform.position, m_oLastSpawnPointFired.transform.rotation);
        RespawnDone();
    }

    /// <summary>
    /// At each start of play: the spawn point saved for this level (fired here or chosen on the map
    /// in another level), else the tramp's place in the scene.
    /// </summary>
    public void LoadLastSpawnPointOnCurrentLevel()
    {
        string sSpawnPointName = SaveLoad.GetString(Savenames.LastSpawnPointOnLevel + SceneManager.GetActiveScene().name, null);
        m_oLastSpawnPointFired = FindSpawnPoint(sSpawnPointName);

        if (m_oLastSpawnPointFired != null)
        {
            PlaceTramp(m_oLastSpawnPointFired.transform.position, m_oLastSpawnPointFired.transform.rotation);
        }
        else
        {
            PlaceTramp(m_v3StartPosition, m_qStartRotation);
        }

        RespawnDone();
    }

    /// <summary>
    /// Moves the tramp to the spawn point of that name on this level.
    /// </summary>
    public void MoveAtSpawnPoint(string sSpawnPointName)
    {
        SpawnPoint oSpawnPoint = FindSpawnPoint(sSpawnPointName);
        if (oSpawnPoint == null)
        {
            Debug.LogWarning("RespawnManager: no spawn point " + sSpawnPointName + " on this level");
            return;
        }

        SaveSpawnPoint(oSpawnPoint);
        PlaceTramp(oSpawnPoint.transform.position, oSpawnPoint.transform.rotation);
    }

    /// <summary>
    /// Called by a spawn point when something enters it; only the tramp fires it, and only once in
    /// a row. Saves it as this level's last and as reached on the map.
    /// </summary>
    public void SpawnPointEntered(SpawnPoint oSpawnPoint, Collider oOther)
    {
        if (!oOther.transform.IsChildOf(m_oKeeper.TrampTransform) || oSpawnPoint == m_oLastSpawnPointFired)
        {
            return;
        }

        SaveSpawnPoint(oSpawnPoint);
        SaveLoad.SetInt(SceneManager.GetActiveScene().name + oSpawnPoint.gameObject.name, (int)MapSpawnPointStatus.DONE);

        if (OnSpawnPointFired != null)
        {
            OnSpawnPointFired();
        }
    }

    private void SaveSpawnPoint(SpawnPoint oSpawnPoint)
    {
        m_oLastSpawnPointFired = oSpawnPoint;
        SaveLoad.SetString(Savenames.LastSpawnPointOnLevel + SceneManager.GetActiveScene().name, oSpawnPoint.gameObject.name);
    }

    private SpawnPoint FindSpawnPoint(string sSpawnPointName)
    {
        for (int i = 0; i < m_aoSpawnPoints.Length; i++)
        {
            if (m_aoSpawnPoints[i] != null && m_aoSpawnPoints[i].gameObject.name == sSpawnPointName)
            {
                return m_aoSpawnPoints[i];
            }
        }
        return null;
    }

    private void PlaceTramp(Vector3 v3Position, Quaternion qRotation)
    {
        m_oKeeper.TrampTransform.position = v3Position;
        m_oKeeper.TrampTransform.rotation = qRotation;
        m_oKeeper.CameraManager.ForceCameraPosition(v3Position);
    }

    /// <summary>
    /// Nothing else ends a level's start or a respawn: RespawnCompleted turns input back on (and
    /// on first play fades the loading panel and may start the first cinematic).
    /// </summary>
    private void RespawnDone()
    {
        if (OnRespawn != null)
        {
            OnRespawn();
        }

        m_oKeeper.GameManager.RespawnCompleted();
    }
    #endregion

    #region Properties
    public SpawnPoint LastSpawnPointFired
    {
        get { return m_oLastSpawnPointFired; }
    }
    #endregion
}
