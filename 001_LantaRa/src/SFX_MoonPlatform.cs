/*
 * Drives a platform's particle effects from god mode and from the Moon's phase and visibility.
 * Start finds the object named "Moon" and hides the four phase effects and their arrow effects
 * with playOnAwake set. OnEnable subscribes to MaskManager's god-mode events and to the Moon's
 * phase and show events. Entering god mode plays the base effect, shows each phase effect and each
 * arrow whose phase is marked available, then moves the activation effect onto the current phase's
 * effect. Leaving god mode stops and clears the base and activation effects and hides every phase
 * effect and arrow.
 */
using UnityEngine;

public class SFX_MoonPlatform : BaseComponent
{
	[SerializeField] private ParticleSystem m_oBaseSFX;
	[SerializeField] private ParticleSystem m_oActivationSFX;

	[SerializeField] private ParticleSystem m_oNewMoonSFX;
	[SerializeField] private ParticleSystem m_oWaxingMoonSFX;
	[SerializeField] private ParticleSystem m_oFullMoonSFX;
	[SerializeField] private ParticleSystem m_oWaningMoonSFX;

	[SerializeField] private ParticleSystem m_oNewMoonArrowSFX;
	[SerializeField] private ParticleSystem m_oWaxingMoonArrowSFX;
	[SerializeField] private ParticleSystem m_oFullMoonArrowSFX;
	[SerializeField] private ParticleSystem m_oWaningMoonArrowSFX;

	/// <summary>
	/// True between GodModeStarted and GodModeFinished; the moon events and SetMoonSFXAvailable
	/// only show effects while it is set.
	/// </summary>
	private bool m_bGodState;
	private Moon m_oMoon;

	/// <summary>
	/// Per-phase permission for the arrow effect. These start true and keep their value across
	/// god-mode exits.
	/// </summary>
	private bool m_bNewMoonSFX_Available = true;
	private bool m_bWaxingMoonSFX_Available = true;
	private bool m_bFullMoonSFX_Available = true;
	private bool m_bWaningMoonSFX_Available = true;

	#region CALLBACKS

	protected override void Start()
	{
		base.Start();

		GameObject kMoon = GameObject.Find("Moon");
		if (kMoon != null)
		{
			m_oMoon = kMoon.GetComponent<Moon>();
		}

		// An arrow is handled only when its phase effect is assigned. The same pairing holds in
		// GodModeStarted, HideEffects and SetMoonSFXAvailable.
		if (m_oNewMoonSFX != null)
		{
			m_oNewMoonSFX.gameObject.SetActive(false);
			// With playOnAwake on, each later SetActive(true) starts the system playing again.
			m_oNewMoonSFX.playOnAwake = true;
			if (m_oNewMoonArrowSFX != null)
			{
				m_oNewMoonArrowSFX.gameObject.SetActive(false);
				m_oNewMoonArrowSFX.playOnAwake = true;
			}
		}
		if (m_oFullMoonSFX != null)
		{
			m_oFullMoonSFX.gameObject.SetActive(false);
			m_oFullMoonSFX.playOnAwake = true;
			if (m_oFullMoonArrowSFX != null)
			{
				m_oFullMoonArrowSFX.gameObject.SetActive(false);
				m_oFullMoonArrowSFX.playOnAwake = true;
			}
		}
		if (m_oWaningMoonSFX != null)
		{
			m_oWaningMoonSFX.gameObject.SetActive(false);
			m_oWaningMoonSFX.playOnAwake = true;
			if (m_oWaningMoonArrowSFX != null)
			{
				m_oWaningMoonArrowSFX.gameObject.SetActive(false);
				m_oWaningMoonArrowSFX.playOnAwake = true;
			}
		}
		if (m_oWaxingMoonSFX != null)
		{
			m_oWaxingMoonSFX.gameObject.SetActive(false);
			m_oWaxingMoonSFX.playOnAwake = true;
			if (m_oWaxingMoonArrowSFX != null)
			{
				m_oWaxingMoonArrowSFX.gameObject.SetActive(false);
				m_oWaxingMoonArrowSFX.playOnAwake = true;
			}
		}
	}

	#endregion

	#region Subscriptions

	protected override void OnEnable()
	{
		MaskManager.OnGodModeStarted += GodModeStarted;
		MaskManager.OnGodModeFinished += GodModeFinished;
		// On the first enable, OnEnable runs before Start, so the Moon is looked up here as well
		// to allow the subscription.
		if(m_oMoon == null)
		{
			GameObject kMoon = GameObject.Find("Moon");
			if (kMoon != null)
			{
				m_oMoon = kMoon.GetComponent<Moon>();
			}
		}
		if(m_oMoon != null)
		{
			m_oMoon.OnPhaseChanged += MoonPhaseChanged;
			m_oMoon.OnMoonShow += MoonShowed;
		}
		else
		{
			Debug.LogError("No moon in the level, needed for MoonMovingPlatform");
		}
	}

	/// <summary>
	/// Removes the same handlers that OnEnable added, so a disabled platform stops reacting.
	/// </summary>
	protected override void OnDisable()
	{
		MaskManager.OnGodModeStarted -= GodModeStarted;
		MaskManager.OnGodModeFinished -= GodModeFinished;
		if(m_oMoon != null)
		{
			m_oMoon.OnPhaseChanged -= MoonPhaseChanged;
			m_oMoon.OnMoonShow -= MoonShowed;
		}
	}

	#endregion

	#region GodModeControl

	protected override void GodModeStarted()
	{
		base.GodModeStarted();
		m_bGodState = true;
		// The base and activation effects have no null checks, unlike the phase effects, so both
		// must be assigned.
		m_oBaseSFX.Play();
		if (m_oNewMoonSFX != null)
		{
			m_oNewMoonSFX.gameObject.SetActive(true);
			if (m_bNewMoonSFX_Available && m_oNewMoonArrowSFX != null)
			{
				m_oNewMoonArrowSFX.gameObject.SetActive(true);
			}
		}
		if (m_oFullMoonSFX != null)
		{
			m_oFullMoonSFX.gameObject.SetActive(true);
			if (m_bFullMoonSFX_Available && m_oFullMoonArrowSFX != null)
			{
				m_oFullMoonArrowSFX.gameObject.SetActive(true);
			}
		}
		if (m_oWaningMoonSFX != null)
		{
			m_oWaningMoonSFX.gameObject.SetActive(true);
			if (m_bWaningMoonSFX_Available && m_oWaningMoonArrowSFX != null)
			{
				m_oWaningMoonArrowSFX.gameObject.SetActive(true);
			}
		}
		if (m_oWaxingMoonSFX != null)
		{
			m_oWaxingMoonSFX.gameObject.SetActive(true);
			if (m_bWaxingMoonSFX_Available && m_oWaxingMoonArrowSFX != null)
			{
				m_oWaxingMoonArrowSFX.gameObject.SetActive(true);
			}
		}

		// Places the activation effect for the Moon's current state without waiting for a phase or
		// show event.
		SwitchMoonSFX();
	}

	protected override void GodModeFinished()
	{
		base.GodModeFinished();
		m_bGodState = false;
		m_oBaseSFX.Stop();
		// Clear removes the particles already emitted, so none linger after the stop.
		m_oBaseSFX.Clear();
		
		m_oActivationSFX.Stop();
		m_oActivationSFX.Clear();
		// Left inactive so the next SwitchMoonSFX can restart it by activating it.
		m_oActivationSFX.gameObject.SetActive(false);
		
		HideEffects();
	}

	#endregion

	#region events

	/// <summary>
	/// Phase and show events are ignored outside god mode; GodModeStarted catches up by calling
	/// SwitchMoonSFX itself.
	/// </summary>
	private void MoonPhaseChanged(Moon.eMoonPhase eNewMoonPhase)
	{
		if(m_bGodState)
		{
			SwitchMoonSFX();
		}
	}

	private void MoonShowed()
	{
		if(m_bGodState)
		{
			SwitchMoonSFX();
		}
	}

	#endregion

	#region Control

	void HideEffects()
	{
		if (m_oNewMoonSFX != null)
		{
			m_oNewMoonSFX.gameObject.SetActive(false);
			if (m_oNewMoonArrowSFX != null)
			{
				m_oNewMoonArrowSFX.gameObject.SetActive(false);
			}
		}
		if (m_oFullMoonSFX != null)
		{
			m_oFullMoonSFX.gameObject.SetActive(false);
			if (m_oFullMoonArrowSFX != null)
			{
				m_oFullMoonArrowSFX.gameObject.SetActive(false);
			}
		}
		if (m_oWaningMoonSFX != null)
		{
			m_oWaningMoonSFX.gameObject.SetActive(false);
			if (m_oWaningMoonArrowSFX != null)
			{
				m_oWaningMoonArrowSFX.gameObject.SetActive(false);
			}
		}
		if (m_oWaxingMoonSFX != null)
		{
			m_oWaxingMoonSFX.gameObject.SetActive(false);
			if (m_oWaxingMoonArrowSFX != null)
			{
				m_oWaxingMoonArrowSFX.gameObject.SetActive(false);
			}
		}
	}

	private void SwitchMoonSFX()
	{
		// Needs m_oMoon to have been found, because GodModeStarted reaches this even when the Moon
		// lookup failed.
		if(m_oMoon.IsVisible)
		{
			ParticleSystem oMoonSFX = null;
			// Example: with the Moon visible and in the FULL phase, the activation effect moves
			// onto m_oFullMoonSFX and restarts. An unassigned phase effect or a hidden Moon only
			// stops it.
			switch (m_oMoon.CurrentPhase)
			{
			case Moon.eMoonPhase.NEW:
				oMoonSFX = m_oNewMoonSFX;
				break;
			case Moon.eMoonPhase.WAXING:
				oMoonSFX = m_oWaxingMoonSFX;
				break;
			case Moon.eMoonPhase.FULL:
				oMoonSFX = m_oFullMoonSFX;
				break;
			case Moon.eMoonPhase.WANING:
				oMoonSFX = m_oWaningMoonSFX;
				break;
			}
			
			if(oMoonSFX != null)
			{
				m_oActivationSFX.transform.position = oMoonSFX.transform.position;
				// Turning the object off before turning it on restarts the activation effect even
				// when it was already showing.
				m_oActivationSFX.gameObject.SetActive(false);
				m_oActivationSFX.playOnAwake = true;
				m_oActivationSFX.gameObject.SetActive(true);
			}
			else
			{
				// Stop halts emission and leaves the object active, so that existing particles can
				// finish.
				m_oActivationSFX.Stop();
			}
		}
		else
		{
			m_oActivationSFX.Stop();
		}
	}

	/// <summary>
	/// Records availability even outside god mode; in god mode the arrow object is switched at
	/// once, otherwise it stays hidden and GodModeStarted rechecks the flag.
	/// </summary>
	public void SetMoonSFXAvailable(Moon.eMoonPhase ePhase, bool bAvailable)
	{
		// For example, passing false while in god mode hides that phase's arrow at once, and
		// passing true later shows it again. The phase effect itself is never changed here.
		switch(ePhase)
		{
		case Moon.eMoonPhase.NEW:
			m_bNewMoonSFX_Available = bAvailable;
			if(m_oNewMoonSFX != null && m_oNewMoonArrowSFX != null)
			{
				if(m_bNewMoonSFX_Available && m_bGodState)
				{
					m_oNewMoonArrowSFX.gameObject.SetActive(true);
				}
				else
				{
					m_oNewMoonArrowSFX.gameObject.SetActive(false);
				}
			}
			break;
		case Moon.eMoonPhase.WAXING:
			m_bWaxingMoonSFX_Available = bAvailable;
			if(m_oWaxingMoonSFX != null && m_oWaxingMoonArrowSFX != null)
			{
				if(m_bWaxingMoonSFX_Available && m_bGodState)
				{
					m_oWaxingMoonArrowSFX.gameObject.SetActive(true);
				}
				else
				{
					m_oWaxingMoonArrowSFX.gameObject.SetActive(false);
				}
			}
			break;
		case Moon.eMoonPhase.FULL:
			m_bFullMoonSFX_Available = bAvailable;
			if(m_oFullMoonSFX != null && m_oFullMoonArrowSFX != null)
			{
				if(m_bFullMoonSFX_Available && m_bGodState)
				{
					m_oFullMoonArrowSFX.gameObject.SetActive(true);
				}
				else
				{
					m_oFullMoonArrowSFX.gameObject.SetActive(false);
				}
			}
			break;
		case Moon.eMoonPhase.WANING:
			m_bWaningMoonSFX_Available = bAvailable;
			if(m_oWaningMoonSFX != null && m_oWaningMoonArrowSFX != null)
			{
				if(m_bWaningMoonSFX_Available && m_bGodState)
				{
					m_oWaningMoonArrowSFX.gameObject.SetActive(true);
				}
				else
				{
					m_oWaningMoonArrowSFX.gameObject.SetActive(false);
				}
			}
			break;
		}
	}
	#endregion
}
