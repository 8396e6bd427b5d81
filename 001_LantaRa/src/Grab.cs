/*
 * Holds inspector-set grab data for an object, exposed read-only: which kind of grab it offers,
 * whether it can be grabbed from the left or the right, and whether it can be climbed.
 */
using UnityEngine;

public class Grab : MonoBehaviour
{
	public enum eGrabType
	{
		NONE,
		GRAB_ANGLE, 
		GRAB_PART,
		GRAB_POOL,
		COUNT
	}
	
	[SerializeField]
	private Grab.eGrabType m_eGrabType;
	
	[SerializeField]
	private bool m_bGrabLeft = true;

	[SerializeField]
	private bool m_bGrabRight = true;

	[SerializeField]
	private bool m_bCanBeClimbed = true;
	
	public Grab.eGrabType GrabType
	{
		get 
		{ 
			return m_eGrabType; 
		}
	}

	public bool ClimbAllowed
	{
		get 
		{ 
			return m_bCanBeClimbed; 
		}
	}
	
	public bool GrabFromLeft
	{
		get 
		{ 
			return m_bGrabLeft; 
		}
	}

	public bool GrabFromRight
	{
		get 
		{ 
			return m_bGrabRight; 
		}
	}
}
