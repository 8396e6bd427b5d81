namespace TBR
{
    /// <summary>
    /// Data that a character's states share.
    /// </summary>
    public class FSMCharData
    {
    }
}
