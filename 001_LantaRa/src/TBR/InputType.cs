namespace TBR
{
    /// <summary>
    /// The input the player chose, saved as an int under TrampPlayerInput.TouchInputTypeKey. TOUCH
    /// is 1, the value GUI_IngameMenu checks for the touch controls; a missing key reads as 0,
    /// INVALID.
    /// </summary>
    public enum InputType
    {
        INVALID = 0,
        TOUCH = 1,
        JOYSTICK = 2,
        KEYBOARD_MOUSE = 3
    }
}
