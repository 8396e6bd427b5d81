/*
 * In debug builds, every Unity log message, from any thread, is added to a string that Update
 * copies into an on-screen text element while that element is visible. The panel's canvas is
 * toggled by the active joystick's Share button, the X key or a four-finger touch. The Share path
 * also shows or hides the joystick cursor and moves the selection to the first button. Hide always
 * turns the log text off too, so a later Show opens the panel with the text hidden until
 * ShowOrHideDebugText is called.
 */
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class DebugGUI : MonoBehaviour
{
	private const string m_ksDebugOff = "Debug Off";

	private const string m_ksDebugOn = "Debug On";

	[SerializeField]
	private GameObject m_oCanvas;

	[SerializeField]
	private Image m_oDebugButton;

	[SerializeField]
	private Text m_oDebugButtonText;

	[SerializeField]
	private Text m_oDebugText;

	[SerializeField]
	private GUI_ButtonNavigation m_oFirstButton;

	private JoystickNavigation m_oJoystickNavigation;

	private LantaRa.InputSystem.JoystickInputController m_oJoystickInputController;

	private MaskManager m_oMaskManager;

	private bool m_bIsActive;

	private string m_sDebugText;

	private readonly object m_oDebugTextLock = new object();

	private bool m_bPressing;

	/// <summary>
	/// World position of the first button, passed to JoystickNavigation as the initial selection;
	/// Start reads it again if Awake left it at zero.
	/// </summary>
	private Vector3 m_v3FirstButton = Vector3.zero;

	public bool IsActive => m_bIsActive;

	private void Awake()
	{
		m_v3FirstButton = m_oFirstButton.gameObject.transform.position;
		if (Debug.isDebugBuild)
		{
			// The threaded callback can call WriteDebugText away from the main thread, which is
			// why appends take m_oDebugTextLock.
			Application.logMessageReceivedThreaded += WriteDebugText;
			m_oJoystickNavigation = Object.FindObjectOfType<JoystickNavigation>();
			m_oJoystickInputController = Object.FindObjectOfType<LantaRa.InputSystem.JoystickInputController>();
			m_oMaskManager = Object.FindObjectOfType<MaskManager>();
		}
		// Every build starts with the panel hidden and the button red with "Debug Off".
		Hide();
	}

	private void Start()
	{
		if (m_v3FirstButton == Vector3.zero)
		{
			m_v3FirstButton = m_oFirstButton.gameObject.transform.position;
		}
	}

	private void Update()
	{
		if (!Debug.isDebugBuild)
		{
			return;
		}
		// Share toggling needs all three objects found in Awake plus an active joystick; without
		// them only X or touch can toggle.
		if (m_oJoystickInputController != null && m_oJoystickInputController.CurrentActiveJoystick != null && m_oJoystickNavigation != null && m_oMaskManager != null)
		{
			// GetString gives the key name that Input.GetKeyDown takes; a null result skips Share
			// handling for this frame.
			string sShare = m_oJoystickInputController.CurrentActiveJoystick.GetString(InputControlType.Share);
			if (sShare != null)
			{
				if (!IsActive && Input.GetKeyDown(sShare))
				{
					Show();
					m_oJoystickNavigation.ActivateCursor(activate: true);
					m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oFirstButton, m_v3FirstButton, removeOldSelection: true);
				}
				else if (IsActive && Input.GetKeyDown(sShare))
				{
					Hide();
					// DeactivateDebugGUI is skipped while in god state; the cursor is turned off
					// either way.
					if (!m_oMaskManager.IsInGodState)
					{
						m_oJoystickNavigation.DeactivateDebugGUI();
					}
					m_oJoystickNavigation.ActivateCursor(activate: false);
				}
			}
		}
		// m_bPressing makes one press toggle once. A held four-finger touch toggles on its first
		// frame only, and the latch clears once the count is not 4. Without touches the count is
		// 0, so after X the latch clears on the next frame.
		if ((Input.GetKeyDown(KeyCode.X) || Input.touchCount == 4) && !m_bPressing)
		{
			m_bPressing = true;
			if (IsActive)
			{
				Hide();
			}
			else
			{
				Show();
			}
		}
		else if ((Input.GetKeyUp(KeyCode.X) || Input.touchCount != 4) && m_bPressing)
		{
			m_bPressing = false;
		}
		// The text is only copied while visible; the log string keeps growing while hidden.
		if (m_oDebugText.gameObject.activeInHierarchy)
		{
			m_oDebugText.text = m_sDebugText;
		}
	}

	public void ShowOrHideDebugText()
	{
		if (m_oDebugText.gameObject.activeInHierarchy)
		{
			HideDebugText();
		}
		else
		{
			ShowDebugText();
		}
	}

	private void ShowDebugText()
	{
		m_oDebugButton.color = Color.green;
		m_oDebugButtonText.text = m_ksDebugOn;
		m_oDebugText.gameObject.SetActive(value: true);
	}

	private void HideDebugText()
	{
		m_oDebugButton.color = Color.red;
		m_oDebugButtonText.text = m_ksDebugOff;
		m_oDebugText.gameObject.SetActive(value: false);
	}

	public void WriteDebugText(string logString, string stackTrace, LogType type)
	{
		lock (m_oDebugTextLock)
		{
			// m_sDebugText starts null, so the first message becomes "\n" followed by the message.
			m_sDebugText = m_sDebugText + "\n" + logString;
		}
	}

	public void Show()
	{
		m_oCanvas.SetActive(value: true);
		m_bIsActive = true;
	}

	public void Hide()
	{
		// Hide resets the log text to off, so its button state matches the hidden text.
		HideDebugText();
		m_oCanvas.SetActive(value: false);
		m_bIsActive = false;
	}

	public void ClearStatsAndAchievements()
	{
		UnityAchievementManager.ClearStatsAndAchievements();
	}
}
