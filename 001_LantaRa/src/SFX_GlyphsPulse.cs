/*
 * While god mode is active, loops an AnimationCurve over its full length and writes the curve's
 * value to the _EmissiveIntensity float of every assigned material each frame. GodModeStarted
 * restarts the loop at time zero and pausing stops it. Unpausing resumes only if MaskManager still
 * reports the god state.
 */
using UnityEngine;

public class SFX_GlyphsPulse : GameComponent
{
	private const string m_ssProperty = "_EmissiveIntensity";

	[SerializeField] private AnimationCurve m_cPulse;

	[SerializeField] private Material[] m_amMats;

	private bool m_bActive;

	private float m_fTime;
	private float m_fMaxTime;

	#region CALLBACKS

	protected override void Start()
	{
		m_bActive = false;

		foreach (Material kMat in m_amMats)
		{
			if (kMat == null || !kMat.HasProperty(m_ssProperty))
			{
				Debug.LogWarning("SFX_GlyphsPulse - Material is null or without _EmissiveIntensity property.");
			}
		}
		
		// The last key's time is the loop length, so the curve needs at least one key.
		m_fMaxTime = m_cPulse[m_cPulse.length - 1].time;
	}
	
	protected override void Update()
	{
		if (!m_bActive)
		{
			return;
		}
		
		m_fTime += Time.deltaTime;
		
		if (m_fTime > m_fMaxTime)
		{
			m_fTime = 0;
		}

		foreach (Material kMat in m_amMats)
		{
			if (kMat != null)
			{
				kMat.SetFloat(m_ssProperty, m_cPulse.Evaluate(m_fTime));
			}
		}
	}

	#endregion

	#region GodModeControl

	protected override void Pause()
	{
		m_bActive = false;
	}

	protected override void UnPause()
	{
		m_bActive = MaskManager.IsInGodState;
	}

	protected override void GodModeStarted()
	{
		m_bActive = true;
		m_fTime = 0;
	}

	protected override void GodModeFinished()
	{
		m_bActive = false;
	}

	#endregion
}
