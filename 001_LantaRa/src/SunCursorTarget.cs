/*
 * Moves a sun-aiming target with the joystick's left stick while the mouse cursor is hidden. It is
 * shown and hidden by the sun's rotate events and by input deactivation, not by god mode or
 * renderer visibility, and each show or hide recentres it locally. Each frame, the stick, shaped
 * by two curves, offsets the target's screen position. That point is projected back onto a plane
 * through the target, and the target eases toward it at a capped speed.
 */
using UnityEngine;
using InControl;
using LantaRa.InputSystem;

public class SunCursorTarget : IGOSelectable 
{
	/// <summary>
	/// Fraction of the remaining distance covered per frame, before the speed cap.
	/// </summary>
	private const float mk_fSunCursorTargetMoveSensibility = .33f;

	[SerializeField]
	private float m_fMaxSpeed = 30f;

	[SerializeField]
	private Vector3 m_vJoyPadCursorSpeed;

	[SerializeField]
	private AnimationCurve m_crvJoypadCursorsSpeedX;

	[SerializeField]
	private AnimationCurve m_crvJoypadCursorsSpeedY;

	[SerializeField]
	private JoystickInputController m_oJoystickInputController;

	private InputControlType m_eHorizontal = InputControlType.LeftStickLeft;
	private InputControlType m_eVertical = InputControlType.LeftStickUp;
	/// <summary>
	/// Set each frame to -1 when the active joystick reports the axis as inverted, otherwise 1.
	/// </summary>
	private int m_iVerticalInverted = 1;
	private int m_iHorizontalInverted = 1;

	private string m_sVertical;
	private string m_sHorizontal;

	private Vector3 m_v3UpdatedPosition;

	
	protected override void Awake()
	{
		base.Awake();

		m_bVisible = true;
	}

	protected override void OnEnable()
	{
		base.OnEnable();

        m_oSun.OnSunCanRotate += ShowSunCursorTarget;
        m_oSun.OnStopSunCanRotate += HideSunCursorTarget;

        InputSystem.OnInputDeactivate += HideSunCursorTarget;

	}

	protected override void OnDisable()
	{
		base.OnDisable();

        m_oSun.OnSunCanRotate -= ShowSunCursorTarget;
        m_oSun.OnStopSunCanRotate -= HideSunCursorTarget;

        InputSystem.OnInputDeactivate -= HideSunCursorTarget;
	}

	protected override void OnBecameVisible()
	{
		// To avoid base execution
	}

	protected override void OnBecameInvisible()
	{
		// To avoid base execution
	}

	private void Update ()
	{
		if ( m_bActive && !Cursor.visible && m_oJoystickInputController.CurrentActiveJoystick != null )
		{
			m_sVertical = m_oJoystickInputController.CurrentActiveJoystick.GetString ( m_eVertical );
			m_iVerticalInverted = m_oJoystickInputController.CurrentActiveJoystick.IsAxisInverted ( m_eVertical ) ? -1 : 1;
			m_sHorizontal = m_oJoystickInputController.CurrentActiveJoystick.GetString ( m_eHorizontal );
			m_iHorizontalInverted = m_oJoystickInputController.CurrentActiveJoystick.IsAxisInverted ( m_eHorizontal ) ? -1 : 1;

			m_v3UpdatedPosition = Camera.main.WorldToScreenPoint ( transform.position );
			// The offset is in pixels: the curve maps the signed stick value, and the result is
			// scaled by the per-axis speed.
			m_v3UpdatedPosition.x += m_crvJoypadCursorsSpeedX.Evaluate ( Input.GetAxis ( m_sHorizontal ) * m_iHorizontalInverted ) * m_vJoyPadCursorSpeed.x;
			m_v3UpdatedPosition.y += m_crvJoypadCursorsSpeedY.Evaluate ( Input.GetAxis ( m_sVertical ) * m_iVerticalInverted ) * m_vJoyPadCursorSpeed.y;

			// The plane faces along Z through the current position, so the projected point keeps
			// the target's Z and only X and Y change.
			Plane oPlane = new Plane ( Vector3.back, transform.position );
			Misc.RayAndDistance oRay = Misc.GetRayToPlane ( oPlane, m_v3UpdatedPosition );

			if( oRay != null )
			{
				Vector3 v3WorldCursorPos = Vector3.zero;
				Vector3 v3SpeedDelta = Vector3.zero;
				
				v3WorldCursorPos = oRay.m_oRay.GetPoint ( oRay.m_fRayDistance );
				v3SpeedDelta = v3WorldCursorPos - transform.position;
				v3SpeedDelta *= mk_fSunCursorTargetMoveSensibility;

				// A point 6 units to the right gives a delta of 2. With max speed 30 and a 0.02 s
				// frame, the cap is 0.6, so the target moves 0.6.
				v3SpeedDelta.x = Mathf.Clamp ( v3SpeedDelta.x, -m_fMaxSpeed * Time.deltaTime, m_fMaxSpeed * Time.deltaTime );
				v3SpeedDelta.y = Mathf.Clamp ( v3SpeedDelta.y, -m_fMaxSpeed * Time.deltaTime, m_fMaxSpeed * Time.deltaTime );

				v3WorldCursorPos = transform.position + v3SpeedDelta;

				transform.position = v3WorldCursorPos;
			}
		}
	}

    protected override void GodModeStarted()
    {
        //To Avoid Execution
    }

    protected override void GodModeFinished()
    {
        HideSunCursorTarget();
    }

    private void ShowSunCursorTarget()
    {
        // The base god mode start is called here, instead of from GodModeStarted.
        base.GodModeStarted();
        transform.localPosition = new Vector3(0.0f, 0.0f, transform.localPosition.z);
    }

    private void HideSunCursorTarget()
    {
        base.GodModeFinished();
        transform.localPosition = new Vector3(0.0f, 0.0f, transform.localPosition.z);
    }
}
