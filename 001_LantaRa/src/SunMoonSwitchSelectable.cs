/*
 * A switch button placed once near the bottom right of the screen and kept inactive until
 * ShowAndActivate adds it to joystick navigation.
 */
using UnityEngine;

public class SunMoonSwitchSelectable : IGOSelectable 
{
    private const float mk_fDistanceRatioFromX = 0.2f;
    private const float mk_fDistanceRatioFromY = 0.1f;

    protected override void Start()
	{
		base.Start();

        Vector3 v3ScreenPoint = Vector3.zero;
        // On 1920×1080 this is pixel (1536, 108), 20% in from the right and 10% up from the
        // bottom.
        v3ScreenPoint.x = Screen.width * (1 - mk_fDistanceRatioFromX);
        v3ScreenPoint.y = Screen.height * mk_fDistanceRatioFromY;
		transform.position = Misc.GetPointOnInputPlane ( v3ScreenPoint );
		transform.position += new Vector3 ( 0f, 0f, -0.2f );

		// Start runs only once, so later reactivation keeps this position.
		gameObject.SetActive ( false );
       
        m_bUseSelectionTextureOffset = false;
	}

    protected override void NormalListActivated()
    {
        if( m_bActive )
        {
            ShowBaseSelection();

            if (m_bSelected)
            {
                ShowSelected();
            }
        }
    }

    public void ShowAndActivate()
    {
        SetActive(true);
        JoystickNavigation.AddSelectableGameObject(this);
        ShowBaseSelection();

        if (m_bSelected)
        {
            ShowSelected();
        }
    }
}
