/*
 * Plays a pooled effect, and optionally a named 3D sound, when something on the chosen layers
 * touches this collider, then blocks further hits for m_fTimeSpan seconds. With m_bUseTrigger set,
 * Start makes the collider an enabled trigger, and OnTriggerEnter fires once at this object's
 * position. Otherwise OnCollisionEnter fires one effect per contact point, but only when the
 * squared relative speed reaches m_fMinImpactMagnitude.
 */
using UnityEngine;

public class SFX_EmitterOnCollision : MonoBehaviour
{
	[SerializeField] private bool m_bUseTrigger = true;

	[SerializeField] private SFXEnum m_eSFX;
	[SerializeField] private float m_fTimeSpan;
	[SerializeField] private LayerMask m_kLayer;
	/// <summary>
	/// Compared against sqrMagnitude, so it is a squared speed: a value of 4 needs an impact speed
	/// of 2.
	/// </summary>
	[SerializeField] private float m_fMinImpactMagnitude;
	[SerializeField] private bool m_bDebug;
	[SerializeField] private SFXManager m_kSFXManager;

	[SerializeField] private string m_sSoundToPlayOnCollision = string.Empty;

	private float m_fTimeElapsed;
	private bool m_bOnCooldown;

	// Use this for initialization
	void Start()
	{
		if (GetComponent<Collider>() == null)
		{
			Debug.LogWarning("SFX_EmitterOnCollision - Object had not collider");
			return;
		}
		if (m_kSFXManager == null)
		{
			Debug.LogWarning("SFX_EmitterOnCollision - SFXManager not found");
		}

		if (m_bUseTrigger)
		{
			GetComponent<Collider>().enabled = true;
			GetComponent<Collider>().isTrigger = true;
		}
	}

	void Update()
	{
		if (m_bOnCooldown)
		{
			m_fTimeElapsed += Time.deltaTime;
			if (m_fTimeElapsed >= m_fTimeSpan)
			{
				m_bOnCooldown = false;
				m_fTimeElapsed = 0;
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (!m_bUseTrigger || m_bOnCooldown)
		{
			return;
		}

		// A collider on layer 8 passes only if bit 1 << 8 = 256 is set in the mask.
		if (((1 << other.gameObject.layer) & m_kLayer.value) > 0)
		{
			m_kSFXManager.Play(m_eSFX, transform.position, false);

			if(m_sSoundToPlayOnCollision != string.Empty)
			{
				AudioManager.Play3DSound(m_sSoundToPlayOnCollision, transform);
			}

			m_bOnCooldown = true;
		}
	}

	void OnCollisionEnter(Collision oCollision)
	{
		if (m_bUseTrigger || m_bOnCooldown)
		{
			return;
		}

		if (oCollision.relativeVelocity.sqrMagnitude >= m_fMinImpactMagnitude)
		{
			if (((1 << oCollision.collider.gameObject.layer) & m_kLayer.value) > 0)
			{
				for (int i = 0; i < oCollision.contacts.Length; ++i)
				{
					m_kSFXManager.Play(m_eSFX, oCollision.contacts[i].point, false);
				}
				
				if(m_sSoundToPlayOnCollision != string.Empty)
				{
					AudioManager.Play3DSound(m_sSoundToPlayOnCollision, transform);
				}

				// A span of zero or less leaves collision mode with no cooldown. Trigger mode
				// always sets the flag, and Update clears it on the next frame when the span is
				// zero or less.
				m_bOnCooldown = (m_fTimeSpan > 0);
			}
		}
	}
}
