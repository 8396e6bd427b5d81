/*
 * Maps the Escape key to a click on the first usable button in a priority list, then ignores
 * Escape for half a second through a timer. Awake finds the main menu or the in-game menu,
 * depending on m_bMainMenu, and OnEnable subscribes StartWaiting to that menu's button events, so
 * any menu press also starts the pause. Start puts the advice dialog's NO button at the head of
 * the list. On the main menu, an Escape that clicks nothing calls Exit instead.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class BackButtonManager : MonoBehaviour 
{
	[SerializeField]
	private bool m_bMainMenu;

	[SerializeField][Tooltip("Put with priority the button to press when back button is pressed.")]
	private List<GameObject> m_oButtonToTouch = new List<GameObject>();

	private int m_iButtonIndex;
	private float m_fWaitingTime = .5f;
	private bool m_bWaiting;
	/// <summary>
	/// Set by the main menu's OnShowInput and never cleared in this class, so from then on Escape
	/// does nothing here.
	/// </summary>
	private bool m_bDisableExit;
	private Timer m_oWaintingTimer;
	private GUI_IngameMenu m_oIngameMenu;
	private GUI_MainMenu m_oMainMenu;
	private GUI_Advice m_oAdvice;
	private PointerEventData m_oPointerEventData;

	private void Awake()
	{
		m_oWaintingTimer = gameObject.AddComponent<Timer>();
        if (m_bMainMenu)
        {
            m_oMainMenu = FindObjectOfType<GUI_MainMenu>();
        }
        else
        {
            m_oIngameMenu = FindObjectOfType<GUI_IngameMenu>();
        }
		m_oPointerEventData = new PointerEventData ( EventSystem.current );
	}

	private void Start()
	{
		m_oAdvice = FindObjectOfType<GUI_Advice>();
		// At index 0 the advice dialog's NO button gets top priority, so while that dialog is open
		// Escape presses it before any other listed button.
		m_oButtonToTouch.Insert ( 0, m_oAdvice.GetAdviceNOBtn () );
	}

	private void Update()
	{
		// Escape is handled only while the mouse cursor is shown.
		if ( Cursor.visible )
		{
			CheckBackButton ();
		}
	}

	private void OnEnable()
	{
		if ( m_bMainMenu )
		{
			if( m_oMainMenu != null )
			{
				m_oMainMenu.OnButtonPressed += StartWaiting;
                m_oMainMenu.OnShowInput += DisableExit;
			}
		}
		else if( m_oIngameMenu != null )
		{
            m_oIngameMenu.OnPausePressed += StartWaiting;
            m_oIngameMenu.OnBackFromPausePressed += StartWaiting;
            m_oIngameMenu.OnBackFromtoMenuPressed += StartWaiting;
            m_oIngameMenu.OnBackToMainMenuPressed += StartWaiting;
            m_oIngameMenu.OnInputTutorialPressed += StartWaiting;
            m_oIngameMenu.OnMapPressed += StartWaiting;
            m_oIngameMenu.OnTeleportPressed += StartWaiting;
		}
	}

	private void OnDisable()
	{
		if ( m_bMainMenu )
		{
			if( m_oMainMenu != null )
			{
                m_oMainMenu.OnButtonPressed -= StartWaiting;
                m_oMainMenu.OnShowInput -= DisableExit;
			}
		}
		else if( m_oIngameMenu != null )
		{
            m_oIngameMenu.OnPausePressed -= StartWaiting;
            m_oIngameMenu.OnBackFromPausePressed -= StartWaiting;
            m_oIngameMenu.OnBackFromtoMenuPressed -= StartWaiting;
            m_oIngameMenu.OnBackToMainMenuPressed -= StartWaiting;
            m_oIngameMenu.OnInputTutorialPressed -= StartWaiting;
            m_oIngameMenu.OnMapPressed -= StartWaiting;
            m_oIngameMenu.OnTeleportPressed -= StartWaiting;
		}
	}

	private void CheckBackButton()
	{
		if ( !m_bWaiting && !m_bDisableExit && Input.GetKeyDown ( KeyCode.Escape ) )
		{
			m_iButtonIndex = 0;
			while ( m_iButtonIndex < m_oButtonToTouch.Count )
			{
				if( m_oButtonToTouch[m_iButtonIndex] != null
				   && m_oButtonToTouch[m_iButtonIndex].activeInHierarchy )
				{
					// Sends a synthetic pointer click to the button's click handlers. With [NO
					// inactive, Resume active, Quit active], Escape clicks Resume and the loop
					// stops.
					ExecuteEvents.Execute<IPointerClickHandler>
					( m_oButtonToTouch[m_iButtonIndex],
					 m_oPointerEventData,
					 ExecuteEvents.pointerClickHandler );

					StartWaiting ();
					break;
				}
				m_iButtonIndex++;
			}

			// m_bWaiting is still false only if no button was clicked, so the main menu exits only
			// when nothing in the list was usable.
			if( m_bMainMenu && !m_bWaiting )
			{
				StartWaiting ();
				m_oMainMenu.Exit ();
			}
		}
	}

	private void StartWaiting()
	{
		m_bWaiting = true;
		m_oWaintingTimer.Start ( m_fWaitingTime, OnWatingDone, true );
	}

	private void OnWatingDone()
	{
		m_bWaiting = false;
	}

	private void DisableExit()
	{
		m_bDisableExit = true;
	}

}
