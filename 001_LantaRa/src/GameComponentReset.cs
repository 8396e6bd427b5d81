using UnityEngine;

/// <summary>
/// Remembers where the object started and can put it back there; it deliberately does not subscribe
/// to any game events.
/// </summary>
public class GameComponentReset : BaseComponent 
{
	Vector3 		m_vStartingPosition;
    Quaternion      m_qStartingRotation;
	Rigidbody 		m_oRigidbody;

	/// <summary>
    /// Start is called on the first frame
    /// </summary>
    protected override void Start()
    {
        base.Start();

		// Captured in Start rather than Awake, so any placement done by other scripts' Awake is
		// included in the stored pose.
		m_vStartingPosition = transform.position;
        m_qStartingRotation = transform.rotation;
		
		m_oRigidbody = gameObject.GetComponent<Rigidbody>();
    }

	/// <summary>
    /// OnEnable is called when the object becomes enabled and active.
    /// </summary>
    protected override void OnEnable()
    {
    }

	/// <summary>
    /// OnDisable is called when the behaviour becomes disabled or inactive.
    /// </summary>
    protected override void OnDisable()
    {
    }

	/// <summary>
	/// Calling this before Start runs moves the object to the default zero position and identity
	/// rotation.
	/// </summary>
	public override void ResetComponent ()
	{
	    base.ResetComponent ();

		bool	bKinematic = false;

		if(m_oRigidbody != null)
		{
			bKinematic              = m_oRigidbody.isKinematic;
			// Made kinematic for the teleport so physics does not act on the jump, then put back
			// to its earlier setting.
			m_oRigidbody.isKinematic = true;
		}

		transform.position = m_vStartingPosition;
        transform.rotation = m_qStartingRotation;

		if(m_oRigidbody != null)
		{
            m_oRigidbody.isKinematic = bKinematic;
		}
	}
}
