/*
 * Maps the right stick's horizontal axis in god state to a Z rotation speed for the Earth. Each
 * stick event past the threshold steps the speed by m_fKeySpeed toward that side, clamped to
 * ±m_fKeySpeed. A deflected stick reaches full speed on its first event, and the dead zone sets
 * the speed to zero.
 */
using LantaRa.InputSystem;
using UnityEngine;

public class EarthRotateStick : EarthRotateBase
{
	[SerializeField]
	private float m_fKeySpeed = 30f;

	[SerializeField]
	private float m_fThreashold = 0.2f;

	private float m_fCurrentStickSpeed;

	private bool m_bActive;

	public override void EnableComponent()
	{
		base.m_oInputManager.InputDispatcher.RegisterTo(eInputState.GODSTATE, eInputType.STICK, eInputCommand.RIGHT_STICK, RightStick);
		m_bActive = true;
	}

	public override void DisableComponent()
	{
		base.m_oInputManager.InputDispatcher.DeregisterTo(eInputState.GODSTATE, eInputType.STICK, eInputCommand.RIGHT_STICK, RightStick);
		m_bActive = false;
	}

	public override bool IsEarthRotateWorking()
	{
		return m_fCurrentStickSpeed != 0f;
	}

	public override bool GetCurrentZRotation(float fZCurrentAngle, out float fZAngle)
	{
		if (m_fCurrentStickSpeed != 0f)
		{
			// The speed times the frame time is added to the current angle, as in the key version.
			fZAngle = fZCurrentAngle + m_fCurrentStickSpeed * Time.deltaTime;
			return true;
		}
		fZAngle = 0f;
		return false;
	}

	public override void Reset()
	{
		m_fCurrentStickSpeed = 0f;
	}

	public override void ResetComponent()
	{
		Reset();
	}

	private void UpdateSpeed(int iSign)
	{
		if (m_bActive)
		{
			m_fCurrentStickSpeed += m_fKeySpeed * iSign;
			// With key speed 30: x=0.5 gives +30, x=0.8 gives 60 clamped to 30, and x=-0.5 gives
			// 0, then -30 on the next event, so a reversal passes through zero.
			m_fCurrentStickSpeed = Mathf.Clamp(m_fCurrentStickSpeed, 0f - m_fKeySpeed, m_fKeySpeed);
		}
	}

	private void RightStick(Vector3 v3Point, int iID)
	{
		if (v3Point.x < 0f - m_fThreashold)
		{
			SubSpeed(v3Point, iID);
		}
		else if (v3Point.x > m_fThreashold)
		{
			AddSpeed(v3Point, iID);
		}
		else
		{
			// For |x| up to 0.2 the speed is zeroed directly, without the m_bActive check.
			m_fCurrentStickSpeed = 0f;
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
