/*
 * Relays god-mode start and finish events from one MaskManager to a list of GraphicStateSwitch
 * components. Each switch moves to god materials or back to normal ones. Because of
 * ExecuteInEditMode, OnEnable and OnDisable also run in the editor. Both are therefore guarded by
 * Application.isPlaying, so handlers are attached only during play. They are always removed in the
 * matching OnDisable.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GraphicStateSwitchManager : MonoBehaviour
{
  //--------------------------------------------------------------------
  // Inspector
  //--------------------------------------------------------------------
  [SerializeField] private MaskManager m_oMaskManager = null;
  [SerializeField] private GraphicStateSwitch[] m_aoSwitches = null;
  
  //--------------------------------------------------------------------
  // MonoBehaviour
  //--------------------------------------------------------------------
  private void OnEnable()
  {
    if(Application.isPlaying)
    {
      // m_oMaskManager must be assigned in the inspector, because it is dereferenced without a
      // null check.
      m_oMaskManager.OnGodModeStarted += GodModeStarted;
      m_oMaskManager.OnGodModeFinished += GodModeFinished;
    }
  }

  private void OnDisable()
  {
    if(Application.isPlaying)
    {
      m_oMaskManager.OnGodModeStarted -= GodModeStarted;
      m_oMaskManager.OnGodModeFinished -= GodModeFinished;
    }
  }

  //--------------------------------------------------------------------
  // Private Methods
  //--------------------------------------------------------------------
  private void GodModeStarted()
  {
    // Entries are switched in array order, and none are skipped. Every element must therefore be
    // non-null.
    for(int i = 0; i < m_aoSwitches.Length; i++)
    { m_aoSwitches[i].SwitchToGodMaterial(); }
  }

  private void GodModeFinished()
  {
    for(int i = 0; i < m_aoSwitches.Length; i++)
    { m_aoSwitches[i].SwitchToHumanMaterial(); }
  }
}
