using UnityEngine;

namespace TBR
{
	[RequireComponent(typeof(Rigidbody))]
	[RequireComponent(typeof(Collider))]
	public class RigidbodyGravity : MonoBehaviour
	{
		/// <summary>
		/// Turns the rigidbody kinematic once it is off screen and asleep, and physical again when
		/// it is seen.
		/// </summary>
		bool m_bVisible = false;
		private Rigidbody m_oRigidbody = null;

		protected void Awake()
		{
			m_oRigidbody = gameObject.GetComponent<Rigidbody>();
		}

		protected void Update()
		{
			// Check if the object must stay motionless
			if (m_bVisible == false &&
			    m_oRigidbody.isKinematic == false &&
			    m_oRigidbody.IsSleeping() == true)
			{
				m_oRigidbody.isKinematic = true;
			}
		}

		void OnBecameVisible()
		{
			m_bVisible = true;

			// Set the object to be a rigidbody
			m_oRigidbody.isKinematic = false;
		}

		void OnBecameInvisible()
		{
			m_bVisible = false;
		}
	}
}
