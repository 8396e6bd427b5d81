// Stand-in for InControl (the game's locally modified copy of the gamepad library): the named controls of a pad.
// Not the library's code; written from the game's callers.
namespace InControl
{
    /// <summary>
    /// A control of a pad; a device profile maps each to one of Unity's joystick axes or buttons.
    /// </summary>
    public enum InputControlType
    {
        None = 0,
        LeftStickUp,
        LeftStickDown,
        LeftStickLeft,
        LeftStickRight,
        LeftStickButton,
        RightStickUp,
        RightStickDown,
        RightStickLeft,
        RightStickRight,
        RightStickButton,
        DPadUp,
        DPadDown,
        DPadLeft,
        DPadRight,
        LeftTrigger,
        RightTrigger,
        LeftBumper,
        RightBumper,
        Action1,
        Action2,
        Action3,
        Action4,
        Back,
        Start,
        Share,
        Options,
        System,
        LeftStickX,
        LeftStickY,
        RightStickX,
        RightStickY,
        DPadX,
        DPadY
    }
}
