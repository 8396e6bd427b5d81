namespace TBR
{
    /// <summary>
    /// Turns the character towards where it goes; UpdateComponent runs it each step.
    /// </summary>
    public class CharRotation : BaseCharComponent
    {
    }
}
