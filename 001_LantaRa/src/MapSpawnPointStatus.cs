/// <summary>
/// Saved state of a map spawn point under level name + spawn point name. A missing key reads as 0,
/// which is not DONE.
/// </summary>
public enum MapSpawnPointStatus
{
    DONE = 1
}
