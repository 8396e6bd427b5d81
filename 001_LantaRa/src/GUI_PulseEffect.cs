/*
 * Fades an Image's alpha in a repeating wave while enabled. Awake caches the color, OnEnable
 * starts the pulse coroutine, and OnDisable clears the flag that ends its loop.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;

public class GUI_PulseEffect : MonoBehaviour {
	#region Member Variables
	// Serializable
	[SerializeField]
	protected Image m_imgEffect;
	[SerializeField]
	protected float m_fPulseTime;
	// Non Serializable Private
	private bool m_bPulsing;
	private float m_fPulseTimeElapsed;
	private Color m_clrOriginal;
	// Non Serializable Protected
	#endregion

	#region Member Accessors
	// Private
	// Protected
	#endregion

	#region Functions
	// Private
	// Protected

	protected virtual void Awake() {
		m_clrOriginal = m_imgEffect.color;
	}
	protected virtual void OnEnable() {
		StartCoroutine(Pulse());
	}
	protected virtual void OnDisable() {
		m_bPulsing = false;
	}

	protected IEnumerator Pulse() {
		m_bPulsing = true;

		// Starting at half the period makes the first alpha zero, so each pulse begins invisible.
		m_fPulseTimeElapsed = m_fPulseTime * 0.5f;
		
		while (m_bPulsing) {
			if (m_fPulseTimeElapsed > m_fPulseTime) {
				m_fPulseTimeElapsed = 0;
			}

			// With a 2-second period, elapsed 0.5 gives lerp −0.5 and alpha 0.5. Elapsed 2 gives
			// alpha 1.
			m_clrOriginal.a = Mathf.Abs(
				Mathf.Lerp(-1,1,
					m_fPulseTimeElapsed / m_fPulseTime
				));
			m_imgEffect.color = m_clrOriginal;

			yield return new WaitForFixedUpdate();

			m_fPulseTimeElapsed += Time.fixedDeltaTime;
		}
	}
	// Public
	#endregion

	#region Unity Events
	#endregion
}
