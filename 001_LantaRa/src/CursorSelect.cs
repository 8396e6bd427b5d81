using UnityEngine;
using LantaRa.InputSystem;
using LantaRa;
using UnityEngine.UI;
/// <summary>
/// This script will handle the custom cursor in those situations:
/// - mouse entering a (custom) button
/// - mouse exiting a (custom) button
/// - mouse pressing a button
/// - mouse releasing a button
/// The script will indicate to the CursorManager to change the cursor into those situations, and return on the default cursor when
/// neccessary.
/// A tooltip can also be handled when the mouse if over a button for a certain time.
/// </summary>
public class CursorSelect : MonoBehaviour {

    /// <summary>
    /// Hover delay in seconds before the tooltip appears.
    /// </summary>
    private const float mk_fTimeBeforeShowToolTip = 0.2f;

    [SerializeField]
    private bool m_bForceOverrideCursor;
    // Search the cursor manager at each interaction with it
    [SerializeField]
    private bool m_bSearchCursorManager = false;
    [SerializeField]
    private CursorManager m_oCursorManager = null;

    [SerializeField]
    private Texture2D m_txtDefault;
    [SerializeField]
    private Vector2   m_vDefaultOffset;
    [SerializeField]
    private Texture2D m_txtOver;
    [SerializeField]
    private Vector2   m_vOverOffset;
    [SerializeField]
    private Texture2D m_txtDrag;
    [SerializeField]
    private Vector2   m_vDragOffset;
    [SerializeField]
    private LocalizationKey m_eToolTipKey = LocalizationKey.NONE;

    // We need the input manager for know if the cursor is needed (Only if mouse is using as input)
    private InputManager  m_oInputManager;

    /// <summary>
    /// Set to float.MinValue on press so the tooltip cannot show again until the next Enter resets
    /// it to 0.
    /// </summary>
    private float m_fOverTimeElapsed;
    private bool  m_bOver;

	private Button m_oButton;   // If button isnt interactable, just return

    protected virtual void Awake()
    {
        m_oButton = gameObject.GetComponent<Button>();
        if(m_oCursorManager != null) {
            m_oInputManager = m_oCursorManager.GetInputManager();
        }
    }

    protected virtual void OnEnable()
    {
        if(CheckButton()) {
            m_bOver = false;
        }
    }

    /// <summary>
    /// Tooltip timing runs each frame while hovered over an interactable button.
    /// </summary>
    protected virtual void Update()
    {
        if (CheckButton() && m_bOver)
        {
            Over();
        }
    }

    public virtual void Enter()
    {
        if (IsCursorNotVisibleAndMouseInput())
        {
            return;
        }

        if (CheckButton())
        {
            if (m_txtOver != null)
                m_oCursorManager.OnButtonOverEnter(m_txtOver, m_vOverOffset, m_bForceOverrideCursor);
            else
                m_oCursorManager.OnButtonOverEnter(m_bForceOverrideCursor);

            // This fixes the pressed - not over - over - pressed - not over situation.

            if (Input.GetKey(KeyCode.Mouse0))
            {
                if (m_txtDrag != null)
                    m_oCursorManager.OnButtonDown(m_txtDrag, m_vDragOffset, m_bForceOverrideCursor);
                else
                    m_oCursorManager.OnButtonDown(m_bForceOverrideCursor);
            }

            m_bOver = true;
            m_fOverTimeElapsed = 0.0f;
        }
    }

    public virtual void Exit()
    {
        if (IsCursorNotVisibleAndMouseInput())
        {
            return;
        }

        if (CheckButton() || m_bOver)
        {
            if (m_txtDefault != null)
                m_oCursorManager.OnButtonOverExit(m_txtDefault, m_vDefaultOffset, m_bForceOverrideCursor);
            else
                m_oCursorManager.OnButtonOverExit(m_bForceOverrideCursor);
            m_bOver = false;

            if (m_eToolTipKey != LocalizationKey.NONE && ToolTip.Instance != null)
            {
                ToolTip.Instance.Hide();
            }

            // When searching, the manager reference is dropped after leaving so the next
            // interaction finds the current one.
            if (m_bSearchCursorManager)
            {
                m_oCursorManager = null;
                m_oInputManager = null;
            }
        }
    }

    protected virtual void Over()
    {
        if (CheckButton() && m_eToolTipKey != LocalizationKey.NONE)
        {
            // The tooltip shows once, on the frame the elapsed time crosses the delay.
            if (m_fOverTimeElapsed < mk_fTimeBeforeShowToolTip)
            {
                m_fOverTimeElapsed += Time.deltaTime;
                if (m_fOverTimeElapsed >= mk_fTimeBeforeShowToolTip && ToolTip.Instance != null)
                {
                    ToolTip.Instance.Show(LocalizationManager.GetKeyText(m_eToolTipKey));
                }
            }
        }
    }

    public virtual void Down()
    {
        if (IsCursorNotVisibleAndMouseInput())
        {
            return;
        }

        if (CheckButton())
        {
            if (m_eToolTipKey != LocalizationKey.NONE)
            {
                m_fOverTimeElapsed = float.MinValue;
                if (ToolTip.Instance != null)
                {
                    ToolTip.Instance.Hide();
                }
            }

            if (m_txtDrag != null)
                m_oCursorManager.OnButtonDown(m_txtDrag, m_vDragOffset, m_bForceOverrideCursor);
            else
                m_oCursorManager.OnButtonDown(m_bForceOverrideCursor);
        }
    }

    public virtual void Up()
    {
        if (IsCursorNotVisibleAndMouseInput())
        {
            return;
        }

        if (CheckButton())
        {
            if (m_eToolTipKey != LocalizationKey.NONE && ToolTip.Instance != null)
            {
                ToolTip.Instance.Hide();
            }

            if (m_txtOver != null && m_txtDefault != null)
                m_oCursorManager.OnButtonUp(m_txtOver, m_vOverOffset, m_txtDefault, m_vDefaultOffset, m_bForceOverrideCursor);
            else
                m_oCursorManager.OnButtonUp(m_bForceOverrideCursor);

            if (m_bSearchCursorManager)
            {
                m_oCursorManager = null;
                m_oInputManager = null;
            }
        }
    }

	private bool CheckButton()
	{
		return (m_oButton == null || m_oButton.interactable);
	}

    /// <summary>
    /// Also refreshes the cursor manager when searching is enabled, so every public handler calls
    /// this first. Returns true on a destroyed object, making handlers return early.
    /// </summary>
    private bool IsCursorNotVisibleAndMouseInput()
    {
        if (this != null)
        {
            if (m_bSearchCursorManager)
            {
                m_oCursorManager = GameObject.FindObjectOfType<CursorManager>();
                m_oInputManager = m_oCursorManager.GetInputManager();
            }

            // Mouse handling is skipped when the cursor is hidden and the input is mouse or
            // unknown.
            return (Cursor.visible == false &&
	            	(m_oInputManager == null ||
			        m_oInputManager.GetCurrentInputControllerProcessed() == eInputController.MOUSE));
        }
        else
        {
            return true;
        }
    }
}
