/*
 * Gives a ParticleSystem on this object human and god variants of its renderer material and start
 * color. It follows god-mode events from the MaskManager reached through the assigned Keeper.
 * OnEnable subscribes and immediately applies the current state, so an effect enabled during god
 * mode still matches. The two flags let either the material or the color be left unchanged.
 * Handlers are detached in OnDisable.
 */
using UnityEngine;

public class SFX_StateSwitch : MonoBehaviour
{
  [SerializeField] private Material m_mHumanMat = null;
  [SerializeField] private Material m_mGodMat = null;
  [SerializeField] private Color m_cHumanCol;
  [SerializeField] private Color m_cGodCol;
  [SerializeField] private Keeper m_kKeeper = null;

  [SerializeField] private bool m_bSwitchMaterial = true;
  [SerializeField] private bool m_bSwitchColor = true;

  protected void Start()
  {
    if (GetComponent<ParticleSystem>() == null)
    {
      // This only logs the problem. SetHuman and SetGod would still fail later on this object.
      Debug.LogError("SFX_StateSwitch - GameObject: " + this.gameObject.name + " has no Particle System attached.");
    }
  }

  protected void OnEnable()
  {
    MaskManager.OnGodModeStarted += GodModeStarted;
    MaskManager.OnGodModeFinished += GodModeFinished;

    // Applying the current state on enable covers effects that are pooled or re-enabled after a
    // switch event they missed.
    if (MaskManager.IsInGodState)
      SetGod();
    else
      SetHuman();
  }

  protected void OnDisable()
  {
    MaskManager.OnGodModeStarted -= GodModeStarted;
    MaskManager.OnGodModeFinished -= GodModeFinished;
  }

  protected void GodModeStarted()
  {
    SetGod();
  }

  protected void GodModeFinished()
  {
    SetHuman();
  }

  protected void SetHuman()
  {
    if (m_bSwitchMaterial)
      GetComponent<ParticleSystem>().GetComponent<Renderer>().material = m_mHumanMat;

    if (m_bSwitchColor)
      GetComponent<ParticleSystem>().startColor = m_cHumanCol;
  }

  protected void SetGod()
  {
    if (m_bSwitchMaterial)
      GetComponent<ParticleSystem>().GetComponent<Renderer>().material = m_mGodMat;

    if (m_bSwitchColor)
      GetComponent<ParticleSystem>().startColor = m_cGodCol;
  }

  protected MaskManager MaskManager
  {
    get
    {
      // This is resolved through the Keeper on every access, so m_kKeeper must be assigned before
      // OnEnable runs.
      return m_kKeeper.MaskManager;
    }
  }
}
