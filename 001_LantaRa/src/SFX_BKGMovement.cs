/*
 * Scrolls the background texture by adding m_vSpeed per physics step to the main texture offset,
 * and freezes it while the game is paused.
 */
using UnityEngine;

public class SFX_BKGMovement : GameComponent
{
  [SerializeField]
  Vector2 m_vSpeed;


  bool m_bActive;

  Material m_mMaterial;

  Vector2 m_vOffset;

  protected override void Start()
  {
    // sharedMaterial is the asset material, so every renderer using it scrolls too.
    m_mMaterial = GetComponent<Renderer>().sharedMaterial;
    if( m_mMaterial == null || m_mMaterial.mainTexture == null )
    {
      Debug.LogError( "SFX_BKGMovement - BKG without material or texture" );
    }

    m_vOffset = Vector2.zero;
    m_bActive = true;
  }

  void FixedUpdate() {
    if(!m_bActive)
    {
      return;
    }

    m_vOffset = m_vOffset + m_vSpeed * Time.fixedDeltaTime;
    // For example, speed (0.5, 0) with a 0.02 fixed step adds 0.01 each step; only values above 1
    // wrap, so x 1.005 becomes 0.005.
    if( m_vOffset.x > 1.0f )
    {
      m_vOffset.x--;
    }

    if( m_vOffset.y > 1.0f )
    {
      m_vOffset.y--;
    }

    m_mMaterial.mainTextureOffset = m_vOffset;
  }

  protected override void Pause()
  {
    m_bActive = false;
  }

  protected override void UnPause()
  {
    m_bActive = true;
  }
}
