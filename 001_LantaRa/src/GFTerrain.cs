/*
 * Marks a collider-bearing object with a terrain type and per-side grab and climb permissions,
 * exposed as read-only properties. While enabled it registers its Collider with an optional
 * GrabbableManager and unregisters it on disable. Floatable terrain also activates any
 * BaseMovement on the same object at Start.
 */
using UnityEngine;

public class GFTerrain : MonoBehaviour 
{
   public enum eTerrainType
	{
		BASE,
		GRABBABLE_ANGLE,
		GRABBABLE_PART,
		FLOATABLE,
		GRABBABLE_POOL,
		COUNT
	}
   
   [SerializeField]
   private GrabbableManager m_oGrabbableManager;
   
   [SerializeField]
	private bool m_bGrabLeft = true;

	[SerializeField]
	private bool m_bGrabRight = true;

	[SerializeField]
	private bool m_bCanBeClimbed = true;
   
   public GFTerrain.eTerrainType m_eType;
   protected void Start ()
   {
      if (this.m_eType == GFTerrain.eTerrainType.FLOATABLE)
      {
         BaseMovement oBase = base.gameObject.GetComponent<BaseMovement>();
         if (oBase != null)
         {
            oBase.Activate();
         }
      }
   }

   protected void OnEnable()
   {
      // With no manager assigned, the terrain is simply not registered. Using the same Collider
      // lookup on disable keeps each add paired with a remove.
      if(this.m_oGrabbableManager != null)
      {
         this.m_oGrabbableManager.AddGrabbable(base.gameObject.GetComponent<Collider>());
      }
   }

   protected void OnDisable()
   {
      if(this.m_oGrabbableManager != null)
      {
         this.m_oGrabbableManager.RemoveGrabbable(base.gameObject.GetComponent<Collider>());
      }
   }

	public bool ClimbAllowed
	{
		get 
      { 
         return m_bCanBeClimbed; 
      }
	}
	
	public bool GrabLeft
	{
		get 
      { 
         return m_bGrabLeft; 
      }
	}

	public bool GrabRight
	{
		get 
      { 
         return m_bGrabRight; 
      }
	}

}
