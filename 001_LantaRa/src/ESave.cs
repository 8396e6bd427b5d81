/// <summary>
/// Whether a saved game exists. A missing key reads as 0, which is NO.
/// </summary>
public enum ESave
{
    NO = 0,
    YES = 1
}
