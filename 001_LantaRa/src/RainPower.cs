/*
 * Lets the player drag clouds in god state. A press takes the cursor cloud or the cloud under the
 * pointer and maps the press ID to it. While active, each Update moves every held cloud toward its
 * pointer, projected onto a Z plane through the cloud, scaled by 0.33 and capped per axis. A
 * release deselects with the reset delay, and the sun becoming rotatable drops ID 0. God mode
 * ending or input deactivation deselects all held clouds. Thresholds and god-state colours are
 * exposed for other code to read.
 */
using System.Collections;
using LantaRa.InputSystem;
using UnityEngine;
using UnityEngine.EventSystems;

public class RainPower : BasePower
{
	private const float mk_fCloudMoveSensibility = 0.33f;

	[SerializeField]
	private LayerMask m_iCloudLayer;

	[SerializeField]
	private float m_fMinDistanceForEffect;

	[SerializeField]
	private int m_iNumCloudForRain;

	[SerializeField]
	private int m_iNumCloudForStorm;

	[SerializeField]
	private int m_iNumCloudForThunderStorm;

	[SerializeField]
	private float m_fResetPosCloudTime = 20f;

	[SerializeField]
	private float m_fMaxSpeed_Mouse = 14f;

	[SerializeField]
	private float m_fMaxSpeed_Joystick = 30f;

	[SerializeField]
	private Color m_cGodPeace;

	[SerializeField]
	private Color m_cGodRain;

	[SerializeField]
	private Color m_cGodStorm;

	[SerializeField]
	private Color m_cGodThunderStorm;

	[SerializeField]
	private Sun m_oSun;

	private Cloud m_oCurrentCursorCloud;

	/// <summary>
	/// Maps int press IDs to Cloud; each ID holds at most one cloud.
	/// </summary>
	private Hashtable m_hashTouchIDToCloud = new Hashtable();

	private Plane m_oTapInputPlane;

	private Timer m_oTimer;

	private float m_fMaxSpeed;

	public float DistanceEffect => m_fMinDistanceForEffect;

	public int NumCloudForRain => m_iNumCloudForRain;

	public int NumCloudForStorm => m_iNumCloudForStorm;

	public int NumCloudForThunderStorm => m_iNumCloudForThunderStorm;

	public float CloudResetPositionDelay => m_fResetPosCloudTime;

	public Color GodColorStatePeace => m_cGodPeace;

	public Color GodColorStateRain => m_cGodRain;

	public Color GodColorStateStorm => m_cGodStorm;

	public Color GodColorStateThunderStorm => m_cGodThunderStorm;

	protected override void OnEnable()
	{
		base.OnEnable();
		InputSystem.InputDispatcher.RegisterTo(eInputState.GODSTATE, eInputType.DOWN, eInputCommand.DOWN, SelectCloud);
		InputSystem.InputDispatcher.RegisterTo(eInputState.GODSTATE, eInputType.UP, eInputCommand.UP, DeselectCloud);
		InputSystem.OnInputDeactivate += Reset;
		m_oSun.OnSunCanRotate += SunCanRotate;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		InputSystem.InputDispatcher.DeregisterTo(eInputState.GODSTATE, eInputType.DOWN, eInputCommand.DOWN, SelectCloud);
		InputSystem.InputDispatcher.DeregisterTo(eInputState.GODSTATE, eInputType.UP, eInputCommand.UP, DeselectCloud);
		InputSystem.OnInputDeactivate -= Reset;
		m_oSun.OnSunCanRotate -= SunCanRotate;
	}

	protected override void Start()
	{
		base.Start();
		m_oTapInputPlane = new Plane(Vector3.back, Vector3.zero);
		// The Timer is discarded on each successful selection.
		m_oTimer = base.gameObject.AddComponent<Timer>();
	}

	protected override void Update()
	{
		base.Update();
		if (m_bActive)
		{
			ComputeDrag();
		}
	}

	private void SunCanRotate()
	{
		// Releases only the cloud held by ID 0, with no reset delay.
		DeselectCloud(0);
	}

	private void SelectCloud(Vector3 v3Point, int iID)
	{
		// A press does nothing while inactive, while the sun can rotate, or when its ID already
		// holds a cloud.
		if (!m_bActive || (m_oSun != null && m_oSun.SunCanRotate) || m_hashTouchIDToCloud.ContainsKey(iID))
		{
			return;
		}
		// A cursor cloud takes priority over the pointer pick.
		Cloud cloud = ((m_oCurrentCursorCloud != null) ? m_oCurrentCursorCloud : Misc.GetSelectedObject<Cloud>(v3Point, m_iCloudLayer, 100f));
		if (cloud)
		{
			m_oTimer.Discard();
			// The cap is chosen when a cloud is selected and shared by all held clouds: mouse 14,
			// anything else 30 by default.
			m_fMaxSpeed = (InputSystem.GetCurrentInputControllerProcessed() == eInputController.MOUSE) ? m_fMaxSpeed_Mouse : m_fMaxSpeed_Joystick;
			cloud.Selected();
			m_hashTouchIDToCloud.Add(iID, cloud);
		}
	}

	public void SetCursorCloud(Cloud oCloud)
	{
		// A cursor cloud is only taken in god state.
		if (base.MaskManager.IsInGodState)
		{
			m_oCurrentCursorCloud = oCloud;
		}
	}

	public void ResetCursorCloud(Cloud oCloud)
	{
		// Clearing only when it matches means a late reset for an old cloud leaves a newer cursor
		// cloud in place.
		if (m_oCurrentCursorCloud == oCloud)
		{
			m_oCurrentCursorCloud = null;
		}
	}

	public void DeselectCloud(int iID)
	{
		// The public overload releases with zero delay; the input release passes
		// m_fResetPosCloudTime, 20 by default.
		DeselectCloud(Vector3.zero, iID, 0f);
	}

	private void DeselectCloud(Vector3 v3Point, int iID)
	{
		DeselectCloud(v3Point, iID, m_fResetPosCloudTime);
	}

	private void DeselectCloud(Vector3 v3Point, int iID, float fResetPosCloudTime)
	{
		if (m_bActive && m_hashTouchIDToCloud.ContainsKey(iID))
		{
			Cloud cloud = m_hashTouchIDToCloud[iID] as Cloud;
			cloud.Deselect(fResetPosCloudTime);
			m_hashTouchIDToCloud.Remove(iID);
		}
	}

	private void ComputeDrag()
	{
		foreach (DictionaryEntry item in m_hashTouchIDToCloud)
		{
			MoveCloud(item.Value as Cloud, (int)item.Key);
		}
	}

	private void MoveCloud(Cloud oCloud, int iID)
	{
		if (!InputSystem.GetPointerEventData(iID, out var pointerEventData))
		{
			return;
		}
		// The plane faces along Z through the cloud, so the hit point shares the cloud's z and the
		// movement keeps z unchanged.
		Plane oPlane = new Plane(Vector3.back, oCloud.transform.position);
		Misc.RayAndDistance rayToPlane = Misc.GetRayToPlane(oPlane, pointerEventData.position);
		// A null result means no move this frame.
		if (rayToPlane != null)
		{
			Vector3 v3Point = Vector3.zero;
			Vector3 v3Movement = Vector3.zero;
			v3Point = rayToPlane.m_oRay.GetPoint(rayToPlane.m_fRayDistance);
			v3Movement = v3Point - oCloud.transform.position;
			v3Movement *= mk_fCloudMoveSensibility;
			// Worked: pointer 6 units to the right gives 1.98 after the 0.33 scale; with mouse cap
			// 14 and deltaTime 0.02 the limit is 0.28, so the cloud moves 0.28.
			v3Movement.x = Mathf.Clamp(v3Movement.x, (0f - m_fMaxSpeed) * Time.deltaTime, m_fMaxSpeed * Time.deltaTime);
			v3Movement.y = Mathf.Clamp(v3Movement.y, (0f - m_fMaxSpeed) * Time.deltaTime, m_fMaxSpeed * Time.deltaTime);
			v3Point = oCloud.transform.position + v3Movement;
			oCloud.UpdatePosition(v3Point);
		}
	}

	private Vector3 GetPointInWorld(Vector3 vPosition)
	{
		Misc.RayAndDistance rayToPlane = Misc.GetRayToPlane(m_oTapInputPlane, vPosition);
		// Every component is float.MinValue when the ray misses the plane.
		Vector3 result = Vector3.one * float.MinValue;
		if (rayToPlane != null)
		{
			result = rayToPlane.m_oRay.GetPoint(rayToPlane.m_fRayDistance);
		}
		return result;
	}

	public int GetIDFromCloud(Cloud oCloud)
	{
		foreach (DictionaryEntry item in m_hashTouchIDToCloud)
		{
			if ((Cloud)item.Value == oCloud)
			{
				return (int)item.Key;
			}
		}
		// -1 means the cloud is held by no ID.
		return -1;
	}

	protected override void GodModeStarted()
	{
		if (m_bAvailable)
		{
			base.GodModeStarted();
		}
	}

	protected override void GodModeFinished()
	{
		if (m_bAvailable)
		{
			base.GodModeFinished();
			Reset();
		}
	}

	private void Reset()
	{
		// Each cloud is deselected during the loop and the table is cleared after, so the
		// enumeration never changes the table mid-loop.
		foreach (DictionaryEntry item in m_hashTouchIDToCloud)
		{
			Cloud cloud = item.Value as Cloud;
			cloud.Deselect(m_fResetPosCloudTime);
		}
		m_hashTouchIDToCloud.Clear();
		// Passing the current cursor cloud always clears it.
		ResetCursorCloud(m_oCurrentCursorCloud);
	}
}
