/*
 * Attaches a layer-filtered trigger to its own object, and whenever something on the tramp layer
 * enters it, asks the linked Statistics to check the fall-from-height achievement. Awake creates
 * the trigger so that OnEnable can subscribe.
 */
using UnityEngine;

public class StatsHeightAchiArea : MonoBehaviour
{
	[SerializeField]
	private Statistics m_oStats = null;
	[SerializeField]
	private LayerMask m_lmTrampLayer = 0;
	
	private TriggeredByLayerNoStay m_oTriggeredByTramp = null;

	protected void Awake()
	{
		m_oTriggeredByTramp = gameObject.AddComponent<TriggeredByLayerNoStay>();
		m_oTriggeredByTramp.SetLayer(m_lmTrampLayer);
	}

	protected void OnEnable()
	{
		m_oTriggeredByTramp.OnTriggerLayerEnter += TriggerTrampEnter;
	}
	
	protected void OnDisable()
	{
		m_oTriggeredByTramp.OnTriggerLayerEnter -= TriggerTrampEnter;
	}

	private void TriggerTrampEnter(GameObject oTramp)
	{
		m_oStats.CheckFallFromHeightAchievement();
	}
}
