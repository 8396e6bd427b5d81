/*
 * Hides this object's Renderer, if it has one, and a list of extra GameObjects while god mode is
 * active. They are shown again when god mode ends, and the Renderer alone is re-enabled when the
 * game starts. Handlers are attached to MaskManager and GameManager events in OnEnable and
 * detached in OnDisable. Each override calls its BaseComponent version first. With
 * m_bVisibleOnlyWithSun set, ending god mode leaves everything hidden while the assigned Moon
 * reports IsVisible.
 */
using UnityEngine;

public class HideInGodState : BaseComponent
{
  //--------------------------------------------------------------------
  // Inspector
  //--------------------------------------------------------------------
  [SerializeField] private GameObject[] m_aoObjectsToHide = null;
  [SerializeField] private Moon m_oMoon = null;
  [SerializeField] private bool m_bVisibleOnlyWithSun = false;
  
  //--------------------------------------------------------------------
  // Member Variables
  //--------------------------------------------------------------------
  private Renderer m_oRenderer = null;
  
  //--------------------------------------------------------------------
  // MonoBehaviour
  //--------------------------------------------------------------------
  protected override void Awake()
  {
    base.Awake();
    // This may be null, since no Renderer is required; every later use checks for it.
    m_oRenderer = GetComponent<Renderer>();
  }
  
  protected override void OnEnable()
  {
    MaskManager.OnGodModeStarted += GodModeStarted;
    MaskManager.OnGodModeFinished += GodModeFinished;
    GameManager.OnGameStarted += GameStarted;
  }

  protected override void OnDisable()
  {
    MaskManager.OnGodModeStarted -= GodModeStarted;
    MaskManager.OnGodModeFinished -= GodModeFinished;
    GameManager.OnGameStarted -= GameStarted;
  }

  //--------------------------------------------------------------------
  // Protected / Private Methods
  //--------------------------------------------------------------------
  protected override void GameStarted()
  {
    // Only the Renderer is re-enabled here. Objects in m_aoObjectsToHide keep whatever active
    // state god mode left them in.
    base.GameStarted();
    if(m_oRenderer != null)
    { m_oRenderer.enabled = true; }
  }
  
  protected override void GodModeStarted()
  {
    base.GodModeStarted();
    if (m_oRenderer != null)
      m_oRenderer.enabled = false;

    // The array itself must be assigned. Null entries inside it are skipped.
    for (int i = 0; i < m_aoObjectsToHide.Length; ++i)
    {
      if (m_aoObjectsToHide[i] != null)
        m_aoObjectsToHide[i].SetActive(false);
    }
  }

  protected override void GodModeFinished()
  {
    base.GodModeFinished();

    // Returning early skips both the Renderer and the object list. For example, with the flag set
    // and the Moon visible, everything hidden by GodModeStarted stays hidden after god mode ends.
    if (m_bVisibleOnlyWithSun && m_oMoon != null && m_oMoon.IsVisible)
      return;

    if (m_oRenderer != null)
      m_oRenderer.enabled = true;

    for (int i = 0; i < m_aoObjectsToHide.Length; ++i)
    {
      if (m_aoObjectsToHide[i] != null)
        m_aoObjectsToHide[i].SetActive(true);
    }
  }
}
