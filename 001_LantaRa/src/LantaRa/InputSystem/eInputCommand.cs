namespace LantaRa.InputSystem
{
    /// <summary>
    /// The commands that input gives. INVALID and COUNT are no command.
    /// </summary>
    public enum eInputCommand
    {
        INVALID = -1,
        UP,
        DOWN,
        LEFT,
        RIGHT,
        JUMP,
        PAUSE,
        LEFT_STICK,
        RIGHT_STICK,
        TOUCH_VIRTUAL_STICK,
        COUNT
    }
}
