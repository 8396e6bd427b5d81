namespace LantaRa.InputSystem
{
    /// <summary>
    /// The game's input states. NOSTATE is 0 so that an InputManager starts in no state and its
    /// first SetInputState(HUMANSTATE) reaches the dispatcher; INVALID, NOSTATE and COUNT are not
    /// states to set.
    /// </summary>
    public enum eInputState
    {
        INVALID = -1,
        NOSTATE = 0,
        HUMANSTATE,
        GODSTATE,
        COUNT
    }
}
