/*
 * Swaps the whole material array on this object's Renderer between a god-state set and a
 * normal-state set. The Renderer is fetched once in Awake, and only in play mode, so the two
 * switch methods need a running game. A null array makes its switch method do nothing, which
 * leaves the current materials in place. GraphicStateSwitchManager calls these methods for each
 * listed instance when god mode starts or finishes.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class GraphicStateSwitch : MonoBehaviour
{
  //--------------------------------------------------------------------
  // Inspector
  //--------------------------------------------------------------------
  [SerializeField] private Material[] m_oNormalStateMaterials = null;
  [SerializeField] private Material[] m_oGodStateMaterials = null;

  //--------------------------------------------------------------------
  // Public Properties
  //--------------------------------------------------------------------
  public Material[] NormalStateMaterials
  {
    get { return m_oNormalStateMaterials; }
    set { m_oNormalStateMaterials = value; }
  }

  public Material[] GodStateMaterials
  {
    get { return m_oGodStateMaterials; }
    set { m_oGodStateMaterials = value; }
  }

  //--------------------------------------------------------------------
  // Member Variables
  //--------------------------------------------------------------------
  private Renderer m_oRenderer = null;

  //--------------------------------------------------------------------
  // MonoBehaviour
  //--------------------------------------------------------------------
  protected void Awake()
  {
    // In edit mode m_oRenderer stays null, so the switch methods are only usable while playing.
    if(Application.isPlaying)
    { m_oRenderer = GetComponent<Renderer>(); }
  }
  
  //--------------------------------------------------------------------
  // Public Methods
  //--------------------------------------------------------------------
  public void SwitchToGodMaterial()
  {
    // Assigning Renderer.materials replaces every material slot at once, so the array length
    // should match the mesh's submesh count.
    if(m_oGodStateMaterials != null)
    { m_oRenderer.materials = m_oGodStateMaterials; }
  }
  
  public void SwitchToHumanMaterial()
  {
    if(m_oNormalStateMaterials != null)
    { m_oRenderer.materials = m_oNormalStateMaterials; }
  }
}
