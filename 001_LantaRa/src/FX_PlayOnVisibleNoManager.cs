/*
 * Runs the particle system only while Play has been requested and the renderer is visible; leaving
 * view stops and clears it, and coming back restarts it.
 */
using UnityEngine;

public class FX_PlayOnVisibleNoManager : MonoBehaviour
{
  [SerializeField]
  private ParticleSystem m_oParticleSystem = null;

  private bool m_bPlay = false;

  private bool m_bVisible = false;

  private void OnBecameVisible()
  {
    m_bVisible = true;
    if( m_bPlay )
    {
      m_oParticleSystem.Play( true );
    }
  }

  private void OnBecameInvisible()
  {
    m_bVisible = false;
    if( m_bPlay )
    {
      m_oParticleSystem.Stop();
      m_oParticleSystem.Clear();
    }
  }

  public void Play()
  {
    m_bPlay = true;
    if( m_bVisible )
    {
      m_oParticleSystem.Play( true );
    }
  }

  public void Stop()
  {
    m_bPlay = false;
    // Unlike leaving view, Stop stops and clears even when off-screen.
    m_oParticleSystem.Stop();
    m_oParticleSystem.Clear();
  }
}
