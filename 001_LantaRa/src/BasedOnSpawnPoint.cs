using UnityEngine;
using UnityEngine.SceneManagement;
using LantaRa;

/// <summary>
/// Based on spawn point, this object activate,deactivate or move objects.
/// </summary>
public class BasedOnSpawnPoint : BaseComponent
{
  [SerializeField]
  protected SpawnPoint m_oReferenceSpawnPoint = null;

  /// <summary>
  /// The bad elements.
  /// </summary>
  [SerializeField]
  GameObject[] m_aoObjectToDeactivate;

  /// <summary>
  /// The good elements.
  /// </summary>
  [SerializeField]
  GameObject[] m_aoObjectToActivate;

  /// <summary>
  /// The object to move.
  /// </summary>
  [SerializeField]
  Transform[] m_aoObjectsToMove;

  /// <summary>
  /// The objects move.
  /// Use the same index of object to move array
  /// </summary>
  [SerializeField]
  Vector3[] m_avPositionsToAssign;

  /// <summary>
  /// The objects rotation.
  /// Use the same index of object to move array
  /// </summary>
  [SerializeField]
  Vector3[] m_avRotationToAssign;

  /// <summary>
  /// The objects scale.
  /// Use the same index of object to move array
  /// </summary>
  [SerializeField]
  Vector3[] m_avScaleToAssign;

  [SerializeField]
  Rift[] m_aoRiftToDisableResetPosition;

  [SerializeField]
  Gate m_oGateToOpen;

  [SerializeField]
  bool m_bDebug;

  /// <summary>
  /// Save key suffix. The full key is scene name, spawn point object name and this suffix: scene
  /// "Level1" with spawn "SP_03" gives "Level1_SP_03_BasedOnSpawnPoint".
  /// </summary>
  private string mk_sSaveNameBasedOnSpawnPoint = "BasedOnSpawnPoint";

  protected string m_sSaveGameStatusName;

  bool m_bInitName;

  public System.Action OnSpawnPoint;

  protected override void Awake()
  {
    base.Awake();
    // Another object can read IsSpawnPointFired before this Awake runs, so the name is built
    // lazily on both paths.
    if( !m_bInitName )
    {
      InitName();
    }
  }

  protected override void Start()
  {
    base.Start();

    // Reapplies the post-checkpoint world only at Start from the saved flag; reaching the point
    // during play only saves it and notifies OnSpawnPoint.
    if( IsSpawnPointFired )
    {
      // deactivate objects
      for( int i = 0; i < m_aoObjectToDeactivate.Length; i++ )
      {
        m_aoObjectToDeactivate[i].SetActive( false );
      }

      // activate objects
      for( int i = 0; i < m_aoObjectToActivate.Length; i++ )
      {
        // playOnAwake is set before SetActive so the particle system starts as it is activated.
        ParticleSystem oPS = m_aoObjectToActivate[i].GetComponent<ParticleSystem>();
        if( oPS != null )
        {
          oPS.playOnAwake = true;
        }
        m_aoObjectToActivate[i].SetActive( true );
      }

      // move objects
      for( int i = 0; i < m_aoObjectsToMove.Length; i++ )
      {
        // The three assign arrays match m_aoObjectsToMove by index and may be shorter; a missing
        // entry leaves that property unchanged.
        if( i < m_avPositionsToAssign.Length )
        {
          m_aoObjectsToMove[i].localPosition = m_avPositionsToAssign[i];
        }

        if( i < m_avRotationToAssign.Length )
        {
          m_aoObjectsToMove[i].localEulerAngles = m_avRotationToAssign[i];
        }

        if( i < m_avScaleToAssign.Length )
        {
          m_aoObjectsToMove[i].localScale = m_avScaleToAssign[i];
        }
      }

      for( int i = 0; i < m_aoRiftToDisableResetPosition.Length; i++ )
      {
        m_aoRiftToDisableResetPosition[i].DisableRestoreOnRespawn();
      }

      if( m_oGateToOpen != null )
      {
        m_oGateToOpen.ImmediateOpenGate();
      }
    }
  }

  /// <summary>
  /// Called when the attached GameObject is enabled.
  /// Setup some observers
  /// </summary>
  protected override void OnEnable()
  {
    // Listens only while enabled, so a disabled object ignores spawn points fired meanwhile.
    RespawnManager.OnSpawnPointFired += SpawnPointFired;
  }

  /// <summary>
  /// Called when the attatched object is disabled.
  /// Remove observers.
  /// </summary>
  protected override void OnDisable()
  {
    RespawnManager.OnSpawnPointFired -= SpawnPointFired;
  }

  /// <summary>
  /// Public method to verify this action
  /// </summary>
  /// <returns><c>true</c> if is spawn point fired; otherwise, <c>false</c>.</returns>
  public bool IsSpawnPointFired
  {
    get
    {
      if( !m_bInitName )
      {
        InitName();
      }
      return IsSpawnPointFiredInternal();
    }
  }

  protected override void SpawnPointFired()
  {
    if( m_oReferenceSpawnPoint == RespawnManager.LastSpawnPointFired )
    {
      // Stored as 1; any other saved value reads as not fired.
      SaveLoad.SetInt( m_sSaveGameStatusName, 1 );
      // call observer
      if( OnSpawnPoint != null )
      {
        OnSpawnPoint();
      }
    }
  }

  /// <summary>
  /// Builds the persistent data name
  /// </summary>
  private void InitName()
  {
    // persistent data name
    m_sSaveGameStatusName = SceneManager.GetActiveScene().name + "_" + m_oReferenceSpawnPoint.gameObject.name + "_" + mk_sSaveNameBasedOnSpawnPoint;
    m_bInitName = true;
  }

  protected virtual bool IsSpawnPointFiredInternal()
  {
    return SaveLoad.GetInt( m_sSaveGameStatusName, 0 ) == 1;
  }
}
