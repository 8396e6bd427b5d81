/*
 * Starts this object's effect through the shared SFX manager on becoming visible, and on leaving
 * view hands StopFX to the timer with m_fDiscardTime instead of stopping it at once.
 */
using UnityEngine;

/// <summary>
/// FX Emit on visible.
/// </summary>
public class FX_EmitOnVisible : MonoBehaviour
{

  [SerializeField]
  private SFXManager m_oFXManager;

  [SerializeField]
  private SFXEnum eType;

  private Timer m_oTimer;
  [SerializeField]
  private float m_fDiscardTime = 3f;

  private int m_iFXID = -1;
  
  void Awake()
  {
    m_oTimer = gameObject.AddComponent<Timer>();
  }

  private void OnBecameVisible()
  {
    // -1 means no effect is playing, so each new visibility only starts one effect, and StopFX
    // sets it back to -1.
    if( m_iFXID == -1 )
    {
      m_iFXID = m_oFXManager.Play( eType, gameObject.transform, true, true );
    }
    m_oTimer.Discard();
  }

  private void OnBecameInvisible()
  {
    m_oTimer.Start( m_fDiscardTime, StopFX, true );
  }

  private void StopFX()
  {
    m_oFXManager.Stop( eType, m_iFXID, true );
    m_iFXID = -1;
  }

}
