/*
 * Groups rifts so that a dragged rift can find which other rifts it overlaps. Start hands this
 * group to each listed rift, and each rift calls GetCompenetration during its drag.
 */
using System.Collections.Generic;
using UnityEngine;

public class RiftGroup : MonoBehaviour
{
    #region Properties

    #region Public

    #endregion

    #region Serialized

    [SerializeField]
	private Rift[] 					m_aoRiftToCheck				= null;

	#endregion

	#region Debug

	#endregion

	#region Private

	/// <summary>
	/// A buffer reused across calls and cleared at the start of each one; callers get a separate
	/// array from ToArray.
	/// </summary>
	private List<Collider>			m_aoCollision				= new List<Collider>();

	#endregion

	#endregion

	#region Unity methods

	void Start()
	{
		for(int i = 0; i < m_aoRiftToCheck.Length; i++)
		{
			m_aoRiftToCheck[i].RegisterRiftGroup(this);
		}
	}

	void Update()
	{

	}

	#endregion

	#region Inherited methods

	#endregion

	#region Private methods

	#endregion
	
	#region Callbacks

	#endregion

	#region Public methods

	public Collider[] GetCompenetration(Rift oRift)
	{
		m_aoCollision.Clear();
		
		Collider oRiftCollider = oRift.GetComponent<Collider>();
		
		for(int i = 0; i < m_aoRiftToCheck.Length; i++)
		{
			// Overlap is tested with axis-aligned bounds rather than exact shapes, and the asking
			// rift itself is skipped.
			if(oRiftCollider.bounds.Intersects(m_aoRiftToCheck[i].GetComponent<Collider>().bounds) &&
				oRift != m_aoRiftToCheck[i])
			{
			    m_aoCollision.Add(m_aoRiftToCheck[i].GetComponent<Collider>());
			}
		}
		
		return m_aoCollision.ToArray();
	}

	#endregion

	#region Properties

	#region Public

	#endregion

	#region Serialized

	#endregion

	#region Debug

	#endregion

	#region Private

    #endregion
	
	#endregion
}
