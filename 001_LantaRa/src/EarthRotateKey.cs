/*
 * Turns left/right key presses in god state into a constant Z rotation speed for the Earth.
 * Handlers are registered on enable and removed on disable. A press and its release apply opposite
 * steps of m_fKeySpeed, so the speed returns to zero when keys are let go and holding both keys
 * cancels out. GetCurrentZRotation adds the speed times the frame time to the current angle.
 */
using LantaRa.InputSystem;
using UnityEngine;

public class EarthRotateKey : EarthRotateBase
{
	[SerializeField]
	private float m_fKeySpeed = 30f;

	private float m_fCurrentKeyboardSpeed;

	private bool m_bActive;

	public override void EnableComponent()
	{
		// Worked with speed 30: press left gives -30, press right 0, release left 30, release
		// right 0.
		base.m_oInputManager.InputDispatcher.RegisterTo(eInputState.GODSTATE, eInputType.DOWN, eInputCommand.LEFT, SubSpeed);
		base.m_oInputManager.InputDispatcher.RegisterTo(eInputState.GODSTATE, eInputType.DOWN, eInputCommand.RIGHT, AddSpeed);
		base.m_oInputManager.InputDispatcher.RegisterTo(eInputState.GODSTATE, eInputType.UP, eInputCommand.LEFT, AddSpeed);
		base.m_oInputManager.InputDispatcher.RegisterTo(eInputState.GODSTATE, eInputType.UP, eInputCommand.RIGHT, SubSpeed);
		// UpdateSpeed ignores events while m_bActive is false.
		m_bActive = true;
	}

	public override void DisableComponent()
	{
		base.m_oInputManager.InputDispatcher.DeregisterTo(eInputState.GODSTATE, eInputType.DOWN, eInputCommand.LEFT, SubSpeed);
		base.m_oInputManager.InputDispatcher.DeregisterTo(eInputState.GODSTATE, eInputType.DOWN, eInputCommand.RIGHT, AddSpeed);
		base.m_oInputManager.InputDispatcher.DeregisterTo(eInputState.GODSTATE, eInputType.UP, eInputCommand.LEFT, AddSpeed);
		base.m_oInputManager.InputDispatcher.DeregisterTo(eInputState.GODSTATE, eInputType.UP, eInputCommand.RIGHT, SubSpeed);
		m_bActive = false;
	}

	public override bool IsEarthRotateWorking()
	{
		return m_fCurrentKeyboardSpeed != 0f;
	}

	public override bool GetCurrentZRotation(float fZCurrentAngle, out float fZAngle)
	{
		if (m_fCurrentKeyboardSpeed != 0f)
		{
			// With speed 30 and deltaTime 0.02, 0.6 is added to the current angle.
			fZAngle = fZCurrentAngle + m_fCurrentKeyboardSpeed * Time.deltaTime;
			return true;
		}
		// False with a zero out value means this source gives no rotation this frame.
		fZAngle = 0f;
		return false;
	}

	public override void Reset()
	{
		m_fCurrentKeyboardSpeed = 0f;
	}

	public override void ResetComponent()
	{
		Reset();
	}

	private void UpdateSpeed(int iSign)
	{
		if (m_bActive)
		{
			m_fCurrentKeyboardSpeed += m_fKeySpeed * iSign;
			// The clamp keeps the speed within ±m_fKeySpeed when a release arrives without its
			// press, e.g. 30 + 30 = 60 is clamped to 30.
			m_fCurrentKeyboardSpeed = Mathf.Clamp(m_fCurrentKeyboardSpeed, 0f - m_fKeySpeed, m_fKeySpeed);
		}
	}

	private void AddSpeed(Vector3 v3Point, int iID)
	{
		UpdateSpeed(1);
	}

	private void SubSpeed(Vector3 v3Point, int iID)
	{
		UpdateSpeed(-1);
	}
}
