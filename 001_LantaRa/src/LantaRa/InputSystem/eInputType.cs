namespace LantaRa.InputSystem
{
    /// <summary>
    /// What a pointer or key did. INVALID and COUNT are no input type.
    /// </summary>
    public enum eInputType
    {
        INVALID = -1,
        DOWN,
        UP,
        TAPUP,
        STICK,
        COUNT
    }
}
