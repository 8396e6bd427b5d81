using UnityEngine;
using InControl;
using LantaRa.InputSystem;

/// <summary>
/// Gamepad navigation of the menus and of the world's selectables: the selected object, the
/// gamepad cursor and the axes that move it.
/// </summary>
public class JoystickNavigation : MonoBehaviour
{
    #region Methods
    public void ActivateCursor(bool activate)
    {
    }

    public void DeactivateCursor()
    {
    }

    public void DeactivateDebugGUI()
    {
    }

    /// <summary>
    /// Selects oSelectable, saved at v3Position, as the menu's first object.
    /// </summary>
    public void SetMenuFirstSelectedObject(GUI_ButtonNavigation oSelectable, Vector3 v3Position, bool removeOldSelection)
    {
    }

    public GUI_ButtonNavigation GetCurrentSelectable()
    {
        return null;
    }

    public void AddSelectableGameObject(BaseComponent oSelectable)
    {
    }

    public void AddSelectableGameObjectAsFirst(BaseComponent oSelectable)
    {
    }

    public void RemoveSelectableGameObject(BaseComponent oSelectable)
    {
    }

    /// <summary>
    /// Moves the selection by the device's controls; called each frame by the joystick controller.
    /// </summary>
    public void ProcessNavigation(UnityInputDevice oDevice)
    {
    }

    public void SetPlatformPointerInputModule(PlatformPointerInputModule oModule)
    {
    }
    #endregion

    #region Properties
    /// <summary>
    /// Name of the input axis that navigates horizontally.
    /// </summary>
    public string Horizontal
    {
        get { return null; }
    }

    /// <summary>
    /// Name of the input axis that navigates vertically.
    /// </summary>
    public string Vertical
    {
        get { return null; }
    }

    /// <summary>
    /// 1, or -1 when the horizontal axis is inverted.
    /// </summary>
    public float HorizontalInvertedValue
    {
        get { return 0f; }
    }

    /// <summary>
    /// 1, or -1 when the vertical axis is inverted.
    /// </summary>
    public float VerticalInvertedValue
    {
        get { return 0f; }
    }
    #endregion
}
