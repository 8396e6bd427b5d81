/*
 * Animates a crack by stepping the renderer's material texture offset through m_iTotalSteps
 * vertical frames, one frame every m_fTimeStep seconds, until a target step is reached. PlaySteps,
 * PlaySingleStep and PlayFull raise the target, and Reset returns every stored material to frame
 * zero. Start stores the renderer's material as the human or god material according to
 * MaskManager's state. A mode change fills the other slot from the renderer if it is empty, copies
 * the current offset into it and assigns it back, so the crack stays on the same frame.
 */
using UnityEngine;

public class SFX_QuakeCrack : GameComponent
{
	[SerializeField] private int m_iTotalSteps;
	[SerializeField] private float m_fTimeStep;

	private bool m_bActive;
	private bool m_bActiveOnPause;

	private int m_iCurrentStep;
	private int m_iTargetStep;

	private Vector2 m_vOffset;

	private float m_fDeltaTimeStep;

	private Material m_mHumanMat;
	private Material m_mGodMat;
	private Material m_mCurrentMat;

	#region CALLBACKS

	protected override void Start()
	{
		// Renderer.material gives this renderer's own material instance, so offset changes affect
		// only this object.
		m_mCurrentMat = GetComponent<Renderer>().material;
		if (MaskManager.IsInGodState)
		{
			m_mGodMat = m_mCurrentMat;
		}
		else
		{
			m_mHumanMat = m_mCurrentMat;
		}

		Reset();
	}

	protected override void Update()
	{
		if (!m_bActive)
		{
			return;
		}

		m_fDeltaTimeStep += Time.deltaTime;

		if (m_fDeltaTimeStep >= m_fTimeStep)
		{
			// The frame shown is the step before the increment: with 4 total steps, the offsets go
			// 0, 0.25, 0.5, 0.75.
			m_vOffset.y = m_iCurrentStep * (1.0f / m_iTotalSteps);
			m_mCurrentMat.mainTextureOffset = m_vOffset;
			++m_iCurrentStep;
			m_fDeltaTimeStep = 0;

			// Animation stops once the target is reached, and a later PlaySteps call continues
			// from the same step.
			if (m_iCurrentStep >= m_iTargetStep)
			{
				m_bActive = false;
			}
		}
	}

	#endregion

	#region Control

	public void Reset()
	{
		m_bActive = false;

		m_vOffset = Vector2.zero;

		if (m_mHumanMat != null)
		{
			m_mHumanMat.mainTextureOffset = m_vOffset;
		}
		if (m_mCurrentMat != null)
		{
			m_mCurrentMat.mainTextureOffset = m_vOffset;
		}
		if (m_mGodMat != null)
		{
			m_mGodMat.mainTextureOffset = m_vOffset;
		}

		m_iCurrentStep = 0;
		m_iTargetStep = 0;
	}

	public void PlayFull()
	{
		// The remaining steps are added on top of the current target, then clamped in PlaySteps.
		PlaySteps(m_iTotalSteps - m_iCurrentStep);
	}

	public void PlaySingleStep()
	{
		PlaySteps(1);
	}

	public void PlaySteps(int iSteps)
	{
		// The target grows and is clamped at the total: with 8 total steps, 3 already played and a
		// target of 3, PlayFull sets it to min(3 + 5, 8) = 8.
		m_iTargetStep = Mathf.Min(m_iTargetStep + iSteps, m_iTotalSteps);
		m_bActive = true;
	}

	#endregion

	#region GodModeControl

	/// <summary>
	/// Remembers whether the animation was running, so UnPause resumes only one that was in
	/// progress.
	/// </summary>
	protected override void Pause()
	{
		m_bActiveOnPause = m_bActive;
		m_bActive = false;
	}

	protected override void UnPause()
	{
		m_bActive = m_bActiveOnPause;
	}

	protected override void GameRestarted()
	{
		Reset();
	}

	protected override void GodModeStarted()
	{
		if (m_mGodMat == null)
		{
			m_mGodMat = GetComponent<Renderer>().material;
		}

		// The current offset is copied before the swap, so the new material shows the same crack
		// frame.
		m_mGodMat.mainTextureOffset = m_vOffset;

		m_mCurrentMat = m_mGodMat;
		GetComponent<Renderer>().material = m_mCurrentMat;
	}

	protected override void GodModeFinished()
	{
		if (m_mHumanMat == null)
		{
			m_mHumanMat = GetComponent<Renderer>().material;
		}
		
		m_mHumanMat.mainTextureOffset = m_vOffset;

		m_mCurrentMat = m_mHumanMat;
		GetComponent<Renderer>().material = m_mCurrentMat;
	}

	#endregion
}
