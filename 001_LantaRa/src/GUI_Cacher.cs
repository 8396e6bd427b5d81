/*
 * Shows the ABCacher's caching progress. Each frame the fill image follows CachingRatio, and two
 * glow objects switch on at thresholds and are not switched off here.
 */
using UnityEngine;
using UnityEngine.UI;
using LantaRa;

public class GUI_Cacher : MonoBehaviour 
{
	#region Serialized Fields

	[SerializeField]
	private ABCacher m_kCacher;

	[SerializeField]
	private Image m_imgFiller;

	[SerializeField]
	private GameObject m_oMediumGlow;

	[SerializeField]
	private GameObject m_oMajorGlow;

	#endregion

	#region Private Methods

	private void Awake()
	{
		m_oMediumGlow.SetActive(false);
		m_oMajorGlow.SetActive(false);
	}

	private void Update()
	{
		m_imgFiller.fillAmount = m_kCacher.CachingRatio;

		// At a ratio of 0.5 only the medium glow is on; both are on from 0.66.
		if(!m_oMediumGlow.activeInHierarchy && m_kCacher.CachingRatio >= 0.33f)
		{
			m_oMediumGlow.SetActive(true);
		}

		if(!m_oMajorGlow.activeInHierarchy && m_kCacher.CachingRatio >= 0.66f)
		{
			m_oMajorGlow.SetActive(true);
		}
	}

	#endregion
}
