/*
 * Swaps the sibling particle system's start colour to m_oGodStartColor while god mode runs and
 * restores the colour captured in Awake when it ends.
 */
using UnityEngine;

public class SFXGodStateColorChange : BaseComponent
{
  [SerializeField]
  Color m_oGodStartColor;

  ParticleSystem m_oPS;
  Color m_oInitStartColor;

  protected override void Awake()
  {
    base.Awake();

    m_oPS = gameObject.GetComponent<ParticleSystem>();
    // Captured once, so each restore goes back to the Awake colour, not to any colour set later.
    m_oInitStartColor = m_oPS.startColor;
  }

  protected override void OnEnable()
  {
    // Subscribed in OnEnable and removed in OnDisable, so disabled objects get no god-mode calls.
    MaskManager.OnGodModeStarted += GodModeStarted;
    MaskManager.OnGodModeFinished += GodModeFinished;
  }

  protected override void OnDisable()
  {
    MaskManager.OnGodModeStarted -= GodModeStarted;
    MaskManager.OnGodModeFinished -= GodModeFinished;
  }

  protected override void GodModeStarted()
  {
    base.GodModeStarted();
    m_oPS.startColor = m_oGodStartColor;
  }

  protected override void GodModeFinished()
  {
    base.GodModeFinished();
    m_oPS.startColor = m_oInitStartColor;
  }
}
