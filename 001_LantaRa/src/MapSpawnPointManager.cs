/*
 * Collects the MapSpawnPoint components under it and passes refresh and hide calls to each one. It
 * also holds the shared colours the points use and sends the player to a chosen point, either in
 * the current scene or after loading its level.
 */
using LantaRa;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapSpawnPointManager : BaseComponent
{
    //--------
    // STATIC VARIABLES
    //--------
    private static Color m_clrSpawnPointUnavailable = new Color(0.5f, 0.49f, 0.49f);  // Grey variant
    private static Color m_clrSpawnPointAvailable = new Color(0f, 0.9f, 0.96f);       // Light Blue variant
    private static Color m_clrSpawnPointButton = new Color(0.88f, 0.19f, 0.44f);      // Magenta variant




    //--------
    // PRIVATE VARIABLES
    //--------
    private MapSpawnPoint[] m_aoSpawnPoints;
    //--------
    // PUBLIC METHODS
    //--------
    public static Color SpawnPointUnavailable
    { get { return m_clrSpawnPointUnavailable; } }
    public static Color SpawnPointAvailable
    { get { return m_clrSpawnPointAvailable; } }
    public static Color SpawnPointButton
    { get { return m_clrSpawnPointButton; } }


    //--------
    // PRIVATE METHODS
    //--------
    protected override void Awake()
    {
        // Gathered once; points added later or inactive at this moment are not in the array.
        m_aoSpawnPoints = GetComponentsInChildren<MapSpawnPoint>();
    }

    /// <summary>
    /// These empty overrides don't call the base class, so no base logic runs on enable or disable.
    /// </summary>
    protected override void OnEnable() { }
    protected override void OnDisable() { }

    //--------
    // OTHER METHODS
    //--------
    public void UpdateSpawnPoint()
    {
        for (int cpt = 0; cpt < m_aoSpawnPoints.Length; cpt++)
        {
            m_aoSpawnPoints[cpt].UpdateStatus();
        }
    }

    public void DisableSpawnPoint()
    {
        for (int cpt = 0; cpt < m_aoSpawnPoints.Length; cpt++)
        {
            m_aoSpawnPoints[cpt].DisableSpawnPointOnMap();
        }
    }

    public void GoToSpawnPoint(MapSpawnPoint oSpawnPoint)
    {
        // Inside the current scene, the player is moved directly by spawn point name.
        if (oSpawnPoint.Level == SceneManager.GetActiveScene().name)
        {
            RespawnManager.MoveAtSpawnPoint(oSpawnPoint.gameObject.name);
        }
        else
        {
            // Otherwise the point's name is saved under a key for its level before loading, so the
            // load can find where to place the player.
            SaveLoad.SetString(Savenames.LastSpawnPointOnLevel + oSpawnPoint.Level, oSpawnPoint.gameObject.name);
            GameManager.LoadLevel(oSpawnPoint.Level);
        }
    }
}
