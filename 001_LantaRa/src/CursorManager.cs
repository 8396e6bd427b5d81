/*
 * Drives both the hardware cursor texture through Cursor.SetCursor and an on-screen Image that
 * serves as a fake cursor. Button hover, press and release calls choose over, drag or default
 * textures, and record the last chosen texture and offset even when they are not shown, so it can
 * be reapplied later. The override flag blocks those button updates unless forced; it is raised at
 * start, on input deactivation, when god mode ends and while the sun target cursor is shown. Each
 * frame, Update reapplies the recorded cursor after input comes back and switches to the target
 * cursor whenever the sun can rotate in god state. Hardware cursor visibility follows the input
 * type taken from the saved setting and from menu events.
 */
using UnityEngine;
using UnityEngine.UI;

using LantaRa;
using LantaRa.InputSystem;
using TBR;

public class CursorManager : MonoBehaviour
{
    #region Private Attributes
    [SerializeField]
    CursorData m_oCursorData;

    [SerializeField]
    Image m_oCursor;

    [SerializeField]
    Texture2D m_txtDefault;

    [SerializeField]
    Vector2 m_vDefaultOffset;

    [SerializeField]
    Texture2D m_txtOver;

    [SerializeField]
    Vector2 m_vOverOffset;

    [SerializeField]
    Texture2D m_txtDrag;

    [SerializeField]
    Vector2 m_vDragOffset;

    [SerializeField]
    Texture2D m_txtTarget;

    [SerializeField]
    Vector2 m_vTargetOffset;

    [SerializeField]
    Sun m_oSun;

    [SerializeField]
    InputManager m_oInputManager;

    [SerializeField]
    GUI_MainMenu m_oGUI_MainMenu;

    [SerializeField]
    MaskManager m_oMaskManager;

    [SerializeField]
    GUI_Options m_oGUI_Options;

    [SerializeField]
    bool m_bDebug;

    /// <summary>
    /// Starts at the enum's default value; SetFakeCursorType swaps the sprite only when the
    /// requested type differs from this.
    /// </summary>
    CursorType m_eCursorType;

    /// <summary>
    /// Last texture and hotspot chosen by a button handler, kept even when blocked by the override;
    /// null until a handler runs, and passing a null texture to Cursor.SetCursor shows the system
    /// default.
    /// </summary>
    Texture2D m_txtLastCursor;

    Vector2 m_vLastCursor;

    /// <summary>
    /// True between OnButtonOverEnter and OnButtonOverExit; OnButtonDown only acts while it is set,
    /// and OnButtonUp uses it to pick the over or the default texture.
    /// </summary>
    bool m_bOver = false;

    /// <summary>
    /// While true, button handlers record their texture but do not apply it unless forced.
    /// </summary>
    bool m_bOverrideCursor = false;

    /// <summary>
    /// Set while the sun target cursor is shown, so leaving a button brings back the target texture
    /// instead of the default.
    /// </summary>
    bool m_bTargetOverrideCursor = false;

    /// <summary>
    /// Raised by InputDeactivated and consumed once by OverrideCursor on the first frame input is
    /// active again.
    /// </summary>
    bool m_bInputWasDeactivated;

    #endregion

    #region Private Methods
    /// <summary>
    /// Each dependency is optional; the null checks let the manager run in scenes that lack a menu,
    /// options screen, mask manager or input manager.
    /// </summary>
    void OnEnable()
    {
        m_bOver = false;
        m_bOverrideCursor = false;

        if (m_oInputManager != null)
        {
            m_oInputManager.OnInputDeactivate += InputDeactivated;
        }

        if (m_oGUI_MainMenu != null)
        {
            m_oGUI_MainMenu.OnMenuInputChanged += SetCursorVisibility;
        }

        if (m_oGUI_Options != null)
        {
            m_oGUI_Options.OnOptionsInputChanged += SetCursorVisibility;
        }

        if (m_oMaskManager != null)
        {
            m_oMaskManager.OnGodModeStarted += GodModeStarted;
        }

        if (m_oMaskManager != null)
        {
            m_oMaskManager.OnGodModeFinished += GodModeFinished;
        }
    }

    void OnDisable()
    {
        if (m_oInputManager != null)
        {
            m_oInputManager.OnInputDeactivate -= InputDeactivated;
        }

        if (m_oGUI_MainMenu != null)
        {
            m_oGUI_MainMenu.OnMenuInputChanged -= SetCursorVisibility;
        }

        if (m_oGUI_Options != null)
        {
            m_oGUI_Options.OnOptionsInputChanged -= SetCursorVisibility;
        }

        if (m_oMaskManager != null)
        {
            m_oMaskManager.OnGodModeStarted -= GodModeStarted;
        }

        if (m_oMaskManager != null)
        {
            m_oMaskManager.OnGodModeFinished -= GodModeFinished;
        }
    }

    void Start()
    {
        SetFakeCursorType(m_eCursorType);
        // Reads the saved input type, defaulting to 0 when the key is missing, and casts it to
        // InputType.
        SetCursorVisibility((InputType)SaveLoad.GetInt(TrampPlayerInput.TouchInputTypeKey, 0));

        // Starting on the default cursor with the override raised means hover and press do not
        // change the cursor until god mode starts or the last cursor is restored.
        Cursor.SetCursor(m_txtDefault, m_vDefaultOffset, CursorMode.Auto);
        m_bOverrideCursor = true;
        if(m_bDebug)
        {
            Debug.Log("Initialize override cursor to true");
        }
    }

    void Update()
    {
        OverrideCursor();
    }
    #endregion

    #region Public Methods
    public void ShowCursor()
    {
        if(m_oCursor != null) m_oCursor.gameObject.SetActive(true);
    }
    
    public void HideCursor()
    {
        if (m_oCursor != null) m_oCursor.gameObject.SetActive(false);
    }
    
    public void SetFakeCursorType(CursorType eCursorType)
    {
        if(eCursorType != m_eCursorType)
        {
            m_eCursorType = eCursorType;
            if(m_oCursor != null && m_oCursorData != null)
            {
                m_oCursor.sprite = m_oCursorData.GetCursorImage(m_eCursorType);
            }
        }
    }
    
    public void MoveCursorAt(Vector3 vPosition)
    {
        if(m_oCursor != null)
        {
            m_oCursor.transform.position = vPosition;
        }
    }

    /// <summary>
    /// Get de on-screen cursor position
    /// </summary>
    /// <returns></returns>
    public Vector3 GetCursorScreenPosition()
    {
        // Unlike the other fake-cursor methods this does not null-check, so m_oCursor must be
        // assigned.
        return m_oCursor.transform.position;
    }
    
    public void OnButtonOverEnter(bool bForceOverrideCursor)
    {
        OnButtonOverEnter(m_txtOver, m_vOverOffset, bForceOverrideCursor);
    }
    
    /// <summary>
    /// The texture is applied only when input is active or there is no input manager, the override
    /// is clear or forced, and no sun ray is active; the texture and offset are recorded in every
    /// case.
    /// </summary>
    public void OnButtonOverEnter(Texture2D txtOver, Vector2 v2OverOffset, bool bForceOverrideCursor)
    {
        if (m_oInputManager == null || m_oInputManager.IsInputActive)
        {
            if (!m_bOverrideCursor || bForceOverrideCursor)
            {
                if (m_oSun == null || !m_oSun.IsSunRayActive)
                {
                    Cursor.SetCursor(txtOver, v2OverOffset, CursorMode.Auto);
                }
            }
        }
        
        m_txtLastCursor = txtOver;
        m_vLastCursor = v2OverOffset;
        m_bOver = true;
    }
    
    public void OnButtonOverExit(bool bForceOverrideCursor)
    {
        OnButtonOverExit(m_txtDefault, m_vDefaultOffset, bForceOverrideCursor);
    }
    
    /// <summary>
    /// No sun-ray check here; with the target flag set, the target texture replaces the given
    /// default.
    /// </summary>
    public void OnButtonOverExit(Texture2D txtDefault, Vector2 v2DefaultOffset, bool bForceOverrideCursor)
    {
        if (m_oInputManager == null || m_oInputManager.IsInputActive)
        {
            if (!m_bOverrideCursor || bForceOverrideCursor)
            {
                if (m_bTargetOverrideCursor)
                {
                    Cursor.SetCursor(m_txtTarget, m_vTargetOffset, CursorMode.Auto);
                }
                else
                {
                    Cursor.SetCursor(txtDefault, v2DefaultOffset, CursorMode.Auto);
                }
            }
        }
        
        m_txtLastCursor = txtDefault;
        m_vLastCursor = v2DefaultOffset;
        m_bOver = false;
    }
    
    public void OnButtonDown(bool bForceOverrideCursor)
    {
        OnButtonDown(m_txtDrag, m_vDragOffset, bForceOverrideCursor);
    }
    
    /// <summary>
    /// Ignored entirely when the pointer is not over a button, so pressing elsewhere neither shows
    /// nor records the drag cursor.
    /// </summary>
    public void OnButtonDown(Texture2D txtDrag, Vector2 v2DragOffset, bool bForceOverrideCursor)
    {
        if (m_bOver)
        {
            if (m_oInputManager == null || m_oInputManager.IsInputActive)
            {
                if (!m_bOverrideCursor || bForceOverrideCursor)
                {
                    if (m_oSun == null || !m_oSun.IsSunRayActive)
                    {
                        Cursor.SetCursor(txtDrag, v2DragOffset, CursorMode.Auto);
                    }
                }
            }
            
            m_txtLastCursor = txtDrag;
            m_vLastCursor = v2DragOffset;
        }
    }
    
    public void OnButtonUp(bool bForceOverrideCursor)
    {
        OnButtonUp(m_txtOver, m_vOverOffset, m_txtDefault, m_vDefaultOffset, bForceOverrideCursor);
    }
    
    /// <summary>
    /// On release, the over texture is chosen if the pointer is still over the button and the
    /// default otherwise; either is recorded, but it is applied only if input and override allow
    /// it.
    /// </summary>
    public void OnButtonUp(Texture2D txtOver, Vector2 v2OverOffset, Texture2D txtDefault, Vector2 v2DefaultOffset, bool bForceOverrideCursor)
    {
        if (m_bOver)
        {
            if (m_oInputManager == null || m_oInputManager.IsInputActive)
            {
                if (!m_bOverrideCursor || bForceOverrideCursor)
                {
                    Cursor.SetCursor(txtOver, v2OverOffset, CursorMode.Auto);
                }
            }
            
            m_txtLastCursor = txtOver;
            m_vLastCursor = v2OverOffset;
        }
        else
        {
            if (m_oInputManager == null || m_oInputManager.IsInputActive)
            {
                if (!m_bOverrideCursor || bForceOverrideCursor)
                {
                    Cursor.SetCursor(txtDefault, v2DefaultOffset, CursorMode.Auto);
                }
            }
            
            m_txtLastCursor = txtDefault;
            m_vLastCursor = v2DefaultOffset;
        }
    }

    /// <summary>
    /// Only TOUCH shows the hardware cursor; every other input type hides it.
    /// </summary>
    void SetCursorVisibility(InputType eInputType)
    {
        if (eInputType == InputType.TOUCH)
        {
            Cursor.visible = true;
        }
        else
        {
            Cursor.visible = false;
        }
    }

    /// <summary>
    /// With an input manager, nothing happens while input is inactive. On the first active frame
    /// after deactivation, the last cursor is reapplied: in god state, or with no mask manager, it
    /// also clears the override, and otherwise the override stays raised. The sun check then runs
    /// each active frame. Without an input manager, only the sun check runs.
    /// </summary>
    void OverrideCursor()
    {
        if(m_oInputManager != null)
        {
            if (m_oInputManager.IsInputActive)
            {
                if (m_bInputWasDeactivated)
                {
                    m_bInputWasDeactivated = false;
                    if (m_oMaskManager == null || m_oMaskManager.IsInGodState)
                    {
                        RestoreLastCursor();
                    }
                    else
                    {
                        Cursor.SetCursor(m_txtLastCursor, m_vLastCursor, CursorMode.Auto);
                    }
                }

                SunRayCursor();
            }
        }
        else
        {
            SunRayCursor();
        }
    }

    /// <summary>
    /// Check if the Sun is ready to move, if so change the cursor.
    /// </summary>
    void SunRayCursor()
    {
        // Acts only in god state, or when no mask manager is present. For example, with the
        // override clear, a sun that can rotate raises both flags and shows the target. When it
        // can no longer rotate, the target flag is cleared and RestoreLastCursor clears the
        // override. The second branch also fires when the override was raised elsewhere, such as
        // in Start.
        if (m_oSun != null)
        {
            if (m_oMaskManager == null || m_oMaskManager.IsInGodState)
            {
                if (m_oSun.SunCanRotate && !m_bOverrideCursor)
                {
                    m_bOverrideCursor = true;
                    m_bTargetOverrideCursor = true;
                    Cursor.SetCursor(m_txtTarget, m_vTargetOffset, CursorMode.Auto);
                }
                else if (!m_oSun.SunCanRotate && m_bOverrideCursor)
                {
                    m_bTargetOverrideCursor = false;
                    RestoreLastCursor();
                }
            }
        }
    }

    /// <summary>
    /// Showing the default and raising both flags keeps button events from changing the cursor
    /// until OverrideCursor sees input return.
    /// </summary>
    void InputDeactivated()
    {
        Cursor.SetCursor(m_txtDefault, m_vDefaultOffset, CursorMode.Auto);
        m_bInputWasDeactivated = true;
        m_bOverrideCursor = true;
    }

    /// <summary>
    /// Entering god mode reapplies the recorded cursor and lets button events change it again.
    /// </summary>
    void GodModeStarted()
    {
        Cursor.SetCursor(m_txtLastCursor, m_vLastCursor, CursorMode.Auto);
        m_bOverrideCursor = false;
    }

    /// <summary>
    /// Ending god mode drops any target cursor, shows the default and blocks button updates until
    /// something clears the override.
    /// </summary>
    void GodModeFinished()
    {
        m_bTargetOverrideCursor = false;
        m_bOverrideCursor = true;
        Cursor.SetCursor(m_txtDefault, m_vDefaultOffset, CursorMode.Auto);
    }

    /// <summary>
    /// Also clears the override, so button events resume control of the cursor.
    /// </summary>
    void RestoreLastCursor()
    {
        Cursor.SetCursor(m_txtLastCursor, m_vLastCursor, CursorMode.Auto);
        m_bOverrideCursor = false;
    }

    public InputManager GetInputManager()
    {
        return m_oInputManager;
    }
    #endregion
}
