using UnityEngine;
using LantaRa;

/// <summary>
/// OnSpawnPoint fires once both the reference spawn point is reached and the key is collected, in
/// either order.
/// </summary>
public class BasedOnKeyTaken : BasedOnSpawnPoint
{
  [SerializeField]
  Key m_oKey = null;

  protected override void Awake()
  {
    base.Awake();
  }

  protected override void OnEnable()
  {
    base.OnEnable();

    if( m_oKey != null )
    {
      m_oKey.OnCollected += KeyCollected;
    }
  }

  protected override void OnDisable()
  {
    base.OnDisable();

    if( m_oKey != null )
    {
      m_oKey.OnCollected -= KeyCollected;
    }
  }

  /// <summary>
  /// Saves reaching the point even if the key is not yet taken; KeyCollected then fires the
  /// observer later.
  /// </summary>
  protected override void SpawnPointFired()
  {
    // if we are at spawn point
    if( m_oReferenceSpawnPoint == RespawnManager.LastSpawnPointFired )
    {
      // save state
      SaveLoad.SetInt( m_sSaveGameStatusName, 1 );

      // if key is already taken and now we are at spawn point call observer
      if( m_oKey.IsCollected && OnSpawnPoint != null )
      {
        OnSpawnPoint();
      }
    }
  }

  private void KeyCollected()
  {
    // call observer
    if( IsSpawnPointFired && OnSpawnPoint != null )
    {
      OnSpawnPoint();
    }
  }

  protected override bool IsSpawnPointFiredInternal()
  {
     // The saved flag alone is not enough; the key must also be collected.
     return base.IsSpawnPointFiredInternal() && m_oKey.IsCollected;
  }
}
