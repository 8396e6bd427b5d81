/// <summary>
/// Saved state of a god power's mask under Savenames.GodPowerPrefix + EPower. A missing key reads
/// as 0, which is not ACTIVE.
/// </summary>
public enum EMask
{
    ACTIVE = 1
}
