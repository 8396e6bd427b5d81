using LantaRa.InputSystem;
using UnityEngine;

/// <summary>
/// The sun and the moon in god state. The sky holds one of them: the sun by day, the moon by night,
/// and the sun/moon switch turns one into the other. A press on the sun selects it to be dragged, a
/// press on the moon takes it to its next phase (a pad's press goes out at its selected object); the
/// HUD's sun rotate button is the pad's in god state too. The sky stays as left when the god state ends.
/// </summary>
public class CelestialPower : BasePower
{
	#region Variables
	[SerializeField]
	private Sun m_oSun;

	[SerializeField]
	private SunSelectable m_oSunSelectable;

	[SerializeField]
	private Moon m_oMoon;

	[SerializeField]
	private SunMoonSwitchSelectable m_oSunMoonSwitchSelectable;

	[SerializeField]
	private IngameUISelectable m_oSunRotateSelectable;

	/// <summary>
	/// Where a press finds the moon and the switch.
	/// </summary>
	[SerializeField]
	private LayerMask m_lmCelestialLayer;
	#endregion

	#region Monobehaviour events
	protected override void OnEnable()
	{
		base.OnEnable();
		InputSystem.InputDispatcher.RegisterTo(eInputState.GODSTATE, eInputType.DOWN, eInputCommand.DOWN, SelectCelestial);
		InputSystem.InputDispatcher.RegisterTo(eInputState.GODSTATE, eInputType.UP, eInputCommand.UP, DeselectSun);
		m_oSun.OnSunCanRotate += SunCanRotate;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		InputSystem.InputDispatcher.DeregisterTo(eInputState.GODSTATE, eInputType.DOWN, eInputCommand.DOWN, SelectCelestial);
		InputSystem.InputDispatcher.DeregisterTo(eInputState.GODSTATE, eInputType.UP, eInputCommand.UP, DeselectSun);
		m_oSun.OnSunCanRotate -= SunCanRotate;
	}
	#endregion

	#region Delegate Functions
	/// <summary>
	/// Runs before the sun's own god-state start, so the sun shown here takes its god effect there.
	/// </summary>
	protected override void GodModeStarted()
	{
		base.GodModeStarted();
		if (m_bActive)
		{
			if (!m_oMoon.IsVisible)
			{
				ShowSun();
			}
			m_oSunMoonSwitchSelectable.gameObject.SetActive(true);
			m_oSunMoonSwitchSelectable.ShowAndActivate();
			m_oSunRotateSelectable.ShowAndActivate();
		}
	}

	protected override void GodModeFinished()
	{
		if (m_bActive)
		{
			m_oSunSelectable.Hide();
			m_oSunMoonSwitchSelectable.gameObject.SetActive(false);
			m_oSunRotateSelectable.Hide();
		}
		base.GodModeFinished();
	}

	/// <summary>
	/// The sun aims at the mouse while it can rotate, when the mouse turned that on.
	/// </summary>
	private void SunCanRotate()
	{
		if (InputSystem.GetCurrentInputControllerProcessed() == eInputController.MOUSE)
		{
			m_oSun.RotateSunMouse();
		}
	}
	#endregion

	#region Methods
	/// <summary>
	/// A press on the switch turns day into night or back, one on the moon changes its phase, any
	/// other may select the sun.
	/// </summary>
	private void SelectCelestial(Vector3 v3Point, int iID)
	{
		if (!m_bActive)
		{
			return;
		}
		if (Misc.GetSelectedObject<SunMoonSwitchSelectable>(v3Point, m_lmCelestialLayer, 300f) != null)
		{
			SwitchSunMoon();
		}
		else if (m_oMoon.IsVisible && Misc.GetSelectedObject<Moon>(v3Point, m_lmCelestialLayer, 300f) == m_oMoon)
		{
			NextMoonPhase();
		}
		else if (m_oSun.IsVisible)
		{
			m_oSun.SelectSun(v3Point, iID);
		}
	}

	private void DeselectSun(Vector3 v3Point, int iID)
	{
		if (m_bActive)
		{
			m_oSun.DeselectSun(v3Point, iID);
		}
	}

	private void SwitchSunMoon()
	{
		if (m_oMoon.IsVisible)
		{
			m_oMoon.Hide();
			ShowSun();
			m_oSun.ShowGodFX();
		}
		else
		{
			m_oSun.Reset();
			m_oSunSelectable.Hide();
			m_oSun.Hide();
			m_oMoon.Show();
		}
	}

	private void ShowSun()
	{
		m_oSun.Show();
		m_oSunSelectable.ShowAndActivate();
	}

	/// <summary>
	/// New, waxing, full, waning, and new again.
	/// </summary>
	private void NextMoonPhase()
	{
		m_oMoon.SetPhase((Moon.eMoonPhase)(((int)m_oMoon.CurrentPhase + 1) % 4));
	}
	#endregion
}
