/*
 * Scrolls a map RectTransform from two inputs: the right stick, delivered through the input
 * dispatcher while the component is enabled, and the axes named by JoystickNavigation, read each
 * frame while a navigation click is held. Both paths move the map opposite to the input and clamp
 * its anchored position to ±1380 by ±427. After SetupNavigator has made it active, each frame also
 * adds shown spawn points near the screen centre to joystick navigation and removes those farther
 * out.
 */
using UnityEngine;
using LantaRa.InputSystem;

public class MapNavigator : GameComponent 
{
    private const float mk_fScrollSpeed = 500.0f;

	private const float mk_fXLimit = 1380.0f;
	private const float mk_fYLimit = 427.0f;

	/// <summary>
	/// Dead zone, applied both to the squared stick length and to each axis.
	/// </summary>
	private const float mk_fThreshold = .2f;

	[SerializeField]
	private RectTransform m_oMap;

    [SerializeField]
    private JoystickNavigation m_oJoystickNavigation;

    [SerializeField]
    private MapSpawnPointSelectable[] m_aoSpawnPointSelectable;

	private Vector3 m_vInitialPosition;

	private bool m_bNavigating;
	private bool m_bActive;

	private const float mk_fMinDistanceForActivate = .48f;
    private const float mkfMinYDistanceForActivate = .48f;


	private GUI_ButtonNavigation m_oLastSpawnpointSelected;

	protected override void OnEnable ()
	{
		base.OnEnable ();

		// Stays registered for the whole time the component is enabled, whether or not
		// SetupNavigator or DisableMapNavigator has run.
		InputSystem.InputDispatcher.RegisterTo ( eInputState.HUMANSTATE,
		                                        eInputType.STICK,
		                                        eInputCommand.RIGHT_STICK,
		                                        MoveMap );
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();

		InputSystem.InputDispatcher.DeregisterTo ( eInputState.HUMANSTATE,
		                                          eInputType.STICK,
		                                          eInputCommand.RIGHT_STICK,
		                                          MoveMap );
	}

	protected override void Update ()
	{
		base.Update ();
		if ( m_bActive )
		{
			// Axis scrolling runs only between MapNavigationClickDown and MapNavigationClickUp,
			// and only when an axis name is set.
			if ( m_bNavigating && JoystickNavigation.Vertical != null )
			{
                ComputeNavigation();
			}

            ComputeSpawnPointVisibility();
		}
	}

	public void MapNavigationClickDown()
	{
		m_bNavigating = true;
	}

	public void MapNavigationClickUp()
	{
		m_bNavigating = false;
	}

	public void SelectedSpawnPoint( RectTransform oRectTransform )
	{

	}

	public void SetupNavigator ()
	{
		m_bActive = true;

		ComputeSpawnPointVisibility ();
	}

	public void DisableMapNavigator()
	{
		m_bActive = false;

	}
	
	private void MoveMap ( Vector3 v3Direction, int iID )
	{
        // A squared length above 0.2 means a stick length above about 0.447. After that, each axis
        // at or below 0.2 is zeroed, so (0.5, 0.1) becomes (0.5, 0). At speed 500 and a 0.02 s
        // frame, that moves the map 5 units left.
        if (v3Direction.sqrMagnitude > mk_fThreshold)
        {
            Vector2 v2AnchoredPos = m_oMap.anchoredPosition;

            if (Mathf.Abs(v3Direction.x) <= mk_fThreshold)
            {
                v3Direction.x = 0f;
            }

            if (Mathf.Abs(v3Direction.y) <= mk_fThreshold)
            {
                v3Direction.y = 0f;
            }
            v2AnchoredPos.x -= v3Direction.x * mk_fScrollSpeed * Time.deltaTime;
            v2AnchoredPos.y -= v3Direction.y * mk_fScrollSpeed * Time.deltaTime;

            v2AnchoredPos.x = Mathf.Clamp(v2AnchoredPos.x, -mk_fXLimit, mk_fXLimit);
            v2AnchoredPos.y = Mathf.Clamp(v2AnchoredPos.y, -mk_fYLimit, mk_fYLimit);

            m_oMap.anchoredPosition = v2AnchoredPos;
        }
	}

    private void ComputeNavigation()
    {
        // The invert values flip axes that the joystick reports reversed. Unlike MoveMap, this
        // path has no dead zone.
        float fVertical = Input.GetAxis(JoystickNavigation.Vertical) * JoystickNavigation.VerticalInvertedValue;
        float fHorizontal = Input.GetAxis(JoystickNavigation.Horizontal) * JoystickNavigation.HorizontalInvertedValue;

       
        Vector2 v2AnchoredPos = m_oMap.anchoredPosition;
        v2AnchoredPos.x -= fHorizontal * mk_fScrollSpeed * Time.deltaTime;
        v2AnchoredPos.y -= fVertical * mk_fScrollSpeed * Time.deltaTime;

        v2AnchoredPos.x = Mathf.Clamp(v2AnchoredPos.x, -mk_fXLimit, mk_fXLimit);
        v2AnchoredPos.y = Mathf.Clamp(v2AnchoredPos.y, -mk_fYLimit, mk_fYLimit);

        m_oMap.anchoredPosition = v2AnchoredPos;
    }

    private void ComputeSpawnPointVisibility()
    {
        for (int i = 0; i < m_aoSpawnPointSelectable.Length; i++)
        {
            // Spawn points that are not enabled for selection are skipped.
            if (m_aoSpawnPointSelectable[i].Selectable)
            {
                RectTransform oRectTransform = m_aoSpawnPointSelectable[i].GetComponent<RectTransform>();
                // Offset from the screen centre, as fractions of width and height. On 1920×1080, a
                // point at (1440, 540) gives (0.25, 0), inside the 0.48 radius, so it is added. A
                // point at (1900, 540) gives about (0.49, 0), so it is removed.
                Vector2 v2Distance = new Vector2(oRectTransform.position.x / Screen.width - 0.5f, oRectTransform.position.y / Screen.height - 0.5f);

                if (v2Distance.magnitude <= mk_fMinDistanceForActivate
                    && Mathf.Abs(v2Distance.y) < mk_fMinDistanceForActivate
                    )
                {
                    m_aoSpawnPointSelectable[i].AddToList();
                }
                else
                {
                    m_aoSpawnPointSelectable[i].RemoveFromList();
                }
            }
        }
    }
}
