using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using InControl;
using LantaRa.InputSystem;

/// <summary>
/// Gamepad navigation of the menus and of the world's selectables. With the cursor on, the left stick or the d-pad
/// moves the selection between the menu's buttons and Action1 (at its release) submits the selected one; with it
/// off, they step through the world's selectables and Action1 presses (or submits) the selected one. Action1 held
/// there holds the pad's pointer, which starts at the selected object and which the left stick moves meanwhile.
/// </summary>
public class JoystickNavigation : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// How far a stick or d-pad must be pushed to move the selection once; it must come back before the next move.
    /// </summary>
    private const float mk_fAxisThreshold = 0.5f;
    private const int mk_iNone = 0;
    private const int mk_iUp = 1;
    private const int mk_iDown = 2;
    private const int mk_iLeft = 3;
    private const int mk_iRight = 4;

    /// <summary>
    /// Screen pixels a second that the pad's pointer moves with the left stick pushed fully.
    /// </summary>
    [SerializeField]
    private float m_fPointerSpeed = 600f;

    private PlatformPointerInputModule m_oPlatformPointerInputModule;
    private UnityInputDevice m_oDevice;
    private GUI_ButtonNavigation m_oCurrentSelectable;
    private List<BaseComponent> m_aoSelectables = new List<BaseComponent>();
    private int m_iSelected = -1;
    private bool m_bCursorActive;
    private int m_iLastDirection = mk_iNone;
    #endregion

    #region Methods
    public void ActivateCursor(bool activate)
    {
        m_bCursorActive = activate;
    }

    /// <summary>
    /// Turns the cursor off and drops the menu's selection.
    /// </summary>
    public void DeactivateCursor()
    {
        m_bCursorActive = false;
        DropMenuSelection();
    }

    /// <summary>
    /// The debug panel closed: its selection is dropped.
    /// </summary>
    public void DeactivateDebugGUI()
    {
        DropMenuSelection();
    }

    /// <summary>
    /// Selects oSelectable, saved at v3Position, as the menu's first object.
    /// </summary>
    public void SetMenuFirstSelectedObject(GUI_ButtonNavigation oSelectable, Vector3 v3Position, bool removeOldSelection)
    {
        if (removeOldSelection)
        {
            DropMenuSelection();
        }
        SelectMenu(oSelectable);
    }

    public GUI_ButtonNavigation GetCurrentSelectable()
    {
        return m_oCurrentSelectable;
    }

    /// <summary>
    /// The world's selected object (null: none).
    /// </summary>
    public BaseComponent GetCurrentWorldSelectable()
    {
        return m_iSelected != -1 ? m_aoSelectables[m_iSelected] : null;
    }

    /// <summary>
    /// Adds a world selectable at the end; while the pad plays (the mouse cursor hidden), the first one added is
    /// selected.
    /// </summary>
    public void AddSelectableGameObject(BaseComponent oSelectable)
    {
        if (!m_aoSelectables.Contains(oSelectable))
        {
            m_aoSelectables.Add(oSelectable);
        }
        if (m_iSelected == -1 && !Cursor.visible)
        {
            SelectWorld(m_aoSelectables.IndexOf(oSelectable));
        }
    }

    /// <summary>
    /// Adds a world selectable as the first one and selects it.
    /// </summary>
    public void AddSelectableGameObjectAsFirst(BaseComponent oSelectable)
    {
        SelectWorld(-1);
        m_aoSelectables.Remove(oSelectable);
        m_aoSelectables.Insert(0, oSelectable);
        SelectWorld(0);
    }

    /// <summary>
    /// Removes a world selectable; when it was the selected one, the first left is selected.
    /// </summary>
    public void RemoveSelectableGameObject(BaseComponent oSelectable)
    {
        int iIndex = m_aoSelectables.IndexOf(oSelectable);
        if (iIndex == -1)
        {
            return;
        }
        bool bWasSelected = iIndex == m_iSelected;
        if (bWasSelected)
        {
            SelectWorld(-1);
        }
        m_aoSelectables.RemoveAt(iIndex);
        if (bWasSelected)
        {
            SelectWorld(m_aoSelectables.Count > 0 ? 0 : -1);
        }
        else if (iIndex < m_iSelected)
        {
            m_iSelected--;
        }
    }

    /// <summary>
    /// Moves the selection by the device's controls; called each frame by the joystick controller.
    /// </summary>
    public void ProcessNavigation(UnityInputDevice oDevice)
    {
        m_oDevice = oDevice;
        string sSubmit = oDevice.GetString(InputControlType.Action1);
        if (sSubmit != null)
        {
            ProcessSubmit(sSubmit);
        }

        int iDirection = ReadDirection();
        // While Action1 holds the pad's pointer, the left stick moves it and the selection stays.
        if (m_oPlatformPointerInputModule.PadPointerHeld)
        {
            Vector2 v2Stick = new Vector2(ReadAxis(InputControlType.LeftStickX) * HorizontalInvertedValue, ReadAxis(InputControlType.LeftStickY) * VerticalInvertedValue);
            m_oPlatformPointerInputModule.MovePadPointer(v2Stick * (m_fPointerSpeed * Time.unscaledDeltaTime));
        }
        else if (iDirection != mk_iNone && iDirection != m_iLastDirection)
        {
            if (m_bCursorActive)
            {
                if (m_oCurrentSelectable != null)
                {
                    GUI_ButtonNavigation oNext = m_oCurrentSelectable.GetNextButton(iDirection);
                    if (oNext != null)
                    {
                        SelectMenu(oNext);
                    }
                }
            }
            else if (m_aoSelectables.Count > 0)
            {
                int iStep = (iDirection == mk_iRight || iDirection == mk_iDown) ? 1 : -1;
                SelectWorld((Mathf.Max(m_iSelected, 0) + iStep + m_aoSelectables.Count) % m_aoSelectables.Count);
            }
        }
        m_iLastDirection = iDirection;
    }

    public void SetPlatformPointerInputModule(PlatformPointerInputModule oModule)
    {
        m_oPlatformPointerInputModule = oModule;
    }

    /// <summary>
    /// Action1 (sSubmit): submits the menu's selection, or presses the world's selected object, where the pad's
    /// pointer starts (a world object's screen point; an in-game UI one's place is on the screen), and lets the
    /// pointer go at its release.
    /// </summary>
    private void ProcessSubmit(string sSubmit)
    {
        if (Input.GetKeyUp(sSubmit))
        {
            m_oPlatformPointerInputModule.StopPadPointer();
        }
        if (m_bCursorActive)
        {
            // Submitted at the release, so the press that closes a menu is not also taken by the game behind it.
            if (m_oCurrentSelectable != null && Input.GetKeyUp(sSubmit))
            {
                ExecuteEvents.Execute(m_oCurrentSelectable.gameObject, new BaseEventData(CurrentEventSystem), ExecuteEvents.submitHandler);
            }
        }
        else if (m_iSelected != -1)
        {
            // A world object is held pressed while Action1 is; an in-game UI selectable (a map point) is submitted.
            BaseComponent oSelected = m_aoSelectables[m_iSelected];
            IGOSelectable oSelectable = oSelected as IGOSelectable;
            if (Input.GetKeyDown(sSubmit))
            {
                m_oPlatformPointerInputModule.StartPadPointer(oSelectable != null ? Camera.main.WorldToScreenPoint(oSelected.transform.position) : oSelected.transform.position);
            }
            if (oSelectable == null)
            {
                if (Input.GetKeyUp(sSubmit))
                {
                    ExecuteEvents.Execute(oSelected.gameObject, new BaseEventData(CurrentEventSystem), ExecuteEvents.submitHandler);
                }
            }
            else if (Input.GetKeyDown(sSubmit))
            {
                oSelectable.StartPressed();
            }
            else if (Input.GetKeyUp(sSubmit))
            {
                oSelectable.StopPressed();
            }
        }
    }

    /// <summary>
    /// The direction the left stick or the d-pad is pushed past the threshold (the larger axis wins), or none.
    /// </summary>
    private int ReadDirection()
    {
        float fX = ReadAxis(InputControlType.LeftStickX) + ReadAxis(InputControlType.DPadX);
        float fY = ReadAxis(InputControlType.LeftStickY) + ReadAxis(InputControlType.DPadY);
        if (Mathf.Abs(fX) >= Mathf.Abs(fY) && Mathf.Abs(fX) >= mk_fAxisThreshold)
        {
            return fX > 0f ? mk_iRight : mk_iLeft;
        }
        if (Mathf.Abs(fY) >= mk_fAxisThreshold)
        {
            return fY > 0f ? mk_iUp : mk_iDown;
        }
        return mk_iNone;
    }

    private float ReadAxis(InputControlType eControl)
    {
        string sAxis = m_oDevice.GetString(eControl);
        return sAxis != null ? Input.GetAxis(sAxis) : 0f;
    }

    private void SelectMenu(GUI_ButtonNavigation oSelectable)
    {
        m_oCurrentSelectable = oSelectable;
        EventSystem oEventSystem = CurrentEventSystem;
        if (oEventSystem != null)
        {
            oEventSystem.SetSelectedGameObject(oSelectable != null ? oSelectable.gameObject : null);
        }
    }

    private void DropMenuSelection()
    {
        SelectMenu(null);
    }

    /// <summary>
    /// Deselects the selected world selectable and selects the one at iIndex (-1: none).
    /// </summary>
    private void SelectWorld(int iIndex)
    {
        if (m_iSelected != -1 && m_iSelected < m_aoSelectables.Count)
        {
            SetWorldSelected(m_aoSelectables[m_iSelected], false);
        }
        m_iSelected = iIndex;
        if (m_iSelected != -1)
        {
            SetWorldSelected(m_aoSelectables[m_iSelected], true);
        }
    }

    private static void SetWorldSelected(BaseComponent oSelectable, bool bSelected)
    {
        IGOSelectable oGameObjectSelectable = oSelectable as IGOSelectable;
        IngameUISelectable oUISelectable = oSelectable as IngameUISelectable;
        if (oGameObjectSelectable != null)
        {
            oGameObjectSelectable.SetSelected(bSelected);
        }
        else if (oUISelectable != null)
        {
            oUISelectable.SetSelected(bSelected);
        }
    }
    #endregion

    #region Properties
    /// <summary>
    /// Name of the input axis that navigates horizontally (null until a pad is used).
    /// </summary>
    public string Horizontal
    {
        get { return m_oDevice != null ? m_oDevice.GetString(InputControlType.LeftStickX) : null; }
    }

    /// <summary>
    /// Name of the input axis that navigates vertically (null until a pad is used).
    /// </summary>
    public string Vertical
    {
        get { return m_oDevice != null ? m_oDevice.GetString(InputControlType.LeftStickY) : null; }
    }

    /// <summary>
    /// 1, or -1 when the horizontal axis is inverted.
    /// </summary>
    public float HorizontalInvertedValue
    {
        get { return m_oDevice != null && m_oDevice.IsAxisInverted(InputControlType.LeftStickX) ? -1f : 1f; }
    }

    /// <summary>
    /// 1, or -1 when the vertical axis is inverted.
    /// </summary>
    public float VerticalInvertedValue
    {
        get { return m_oDevice != null && m_oDevice.IsAxisInverted(InputControlType.LeftStickY) ? -1f : 1f; }
    }

    private EventSystem CurrentEventSystem
    {
        get { return m_oPlatformPointerInputModule != null ? m_oPlatformPointerInputModule.PlatformEventSystem : EventSystem.current; }
    }
    #endregion
}
