namespace LantaRa.InputSystem
{
    /// <summary>
    /// The input sources.
    /// </summary>
    public enum eInputController
    {
        TOUCH,
        MOUSE,
        KEYBOARD,
        JOYSTICK
    }
}
