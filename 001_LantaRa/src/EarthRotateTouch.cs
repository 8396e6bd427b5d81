/*
 * Rotates the Earth with a two-finger twist on touch input in god state. The first two touch IDs
 * pressed while the sun-and-moon check passes fill two slots. Each GetCurrentZRotation measures
 * the angle between the line joining the two touches' start positions and the line joining their
 * latest positions. It applies only the change since the previous sample. Lifting either finger
 * frees its slot and clears the stored angle, so the next sample sets a new baseline instead of
 * jumping.
 */
using LantaRa.InputSystem;
using UnityEngine;

public class EarthRotateTouch : EarthRotateBase
{
	/// <summary>
	/// float.MinValue marks that no angle has been sampled since the last reset or lift.
	/// </summary>
	private float m_fLastAngle;

	/// <summary>
	/// -1 marks a free slot; IsEarthRotateWorking needs both slots filled.
	/// </summary>
	private int m_iFirstTouchID;

	private int m_iSecondTouchID;

	private bool m_bActive;

	public override void EnableComponent()
	{
		base.m_oInputManager.InputDispatcher.RegisterTo(eInputState.GODSTATE, eInputType.DOWN, eInputCommand.DOWN, SelectGroundTouch);
		base.m_oInputManager.InputDispatcher.RegisterTo(eInputState.GODSTATE, eInputType.UP, eInputCommand.UP, DeselectGroundTouch);
		m_bActive = true;
	}

	public override void DisableComponent()
	{
		base.m_oInputManager.InputDispatcher.DeregisterTo(eInputState.GODSTATE, eInputType.DOWN, eInputCommand.DOWN, SelectGroundTouch);
		base.m_oInputManager.InputDispatcher.DeregisterTo(eInputState.GODSTATE, eInputType.UP, eInputCommand.UP, DeselectGroundTouch);
		m_bActive = false;
	}

	public override bool IsEarthRotateWorking()
	{
		return m_iFirstTouchID != -1 && m_iSecondTouchID != -1;
	}

	public override bool GetCurrentZRotation(float fZCurrentAngle, out float fZAngle)
	{
		float fDegree = 0f;
		if (GetRotationDegree(m_iFirstTouchID, m_iSecondTouchID, out fDegree))
		{
			if (m_fLastAngle != float.MinValue)
			{
				// With a last angle of 10 and a new one of 15, the result is the current angle
				// minus 5, so a growing twist angle lowers Z.
				fZAngle = fZCurrentAngle + m_fLastAngle - fDegree;
			}
			else
			{
				// The first sample after a touch change only records the baseline and leaves the
				// angle unchanged.
				fZAngle = fZCurrentAngle;
			}
			m_fLastAngle = fDegree;
			return true;
		}
		fZAngle = 0f;
		return false;
	}

	public override void Reset()
	{
		m_iFirstTouchID = -1;
		m_iSecondTouchID = -1;
		// No angle sampled yet, so the first gesture after a Reset starts from its own first sample.
		m_fLastAngle = float.MinValue;
	}

	public override void ResetComponent()
	{
		// This goes through DeselectGroundTouch, so slots are only freed while active and while
		// touch is the processed controller.
		if (m_iFirstTouchID != -1)
		{
			DeselectGroundTouch(Vector3.zero, m_iFirstTouchID);
		}
		if (m_iSecondTouchID != -1)
		{
			DeselectGroundTouch(Vector3.zero, m_iSecondTouchID);
		}
	}

	private bool GetRotationDegree(int iID1, int iID2, out float fDegree)
	{
		if (m_oInputManager.GetTouchPointExtraData(iID1, out var oData) && m_oInputManager.GetTouchPointExtraData(iID2, out var oData2))
		{
			// Both lines use normalized screen positions, and the start positions stay fixed per
			// touch, so fDegree is measured from the gesture's start.
			Vector3 v3From = (oData.StartScreenNormalizedPosition - oData2.StartScreenNormalizedPosition).normalized;
			Vector3 v3To = (oData.LastScreenNormalizedPosition - oData2.LastScreenNormalizedPosition).normalized;
			fDegree = VectorUtils.Angle(v3From, Vector3.forward, v3To);
			return true;
		}
		fDegree = 0f;
		return false;
	}

	private void SelectGroundTouch(Vector3 v3Point, int iID)
	{
		if (m_bActive && m_oEarthRotatePower.CheckSunAndMoon() && m_oInputManager.GetCurrentInputControllerProcessed() == eInputController.TOUCH)
		{
			// A third touch is ignored while both slots are full; if the first finger lifts, the
			// next touch fills the first slot.
			if (m_iFirstTouchID == -1)
			{
				m_iFirstTouchID = iID;
			}
			else if (m_iSecondTouchID == -1)
			{
				m_iSecondTouchID = iID;
			}
		}
	}

	private void DeselectGroundTouch(Vector3 v3Point, int iID)
	{
		// Release does not check the sun and moon, so a held finger can always free its slot.
		if (m_bActive && m_oInputManager.GetCurrentInputControllerProcessed() == eInputController.TOUCH)
		{
			if (iID == m_iFirstTouchID)
			{
				m_iFirstTouchID = -1;
				m_fLastAngle = float.MinValue;
			}
			else if (iID == m_iSecondTouchID)
			{
				m_iSecondTouchID = -1;
				m_fLastAngle = float.MinValue;
			}
		}
	}
}
