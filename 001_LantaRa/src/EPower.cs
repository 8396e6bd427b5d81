/// <summary>
/// The god powers. Their names are part of the save keys (Savenames.GodPowerPrefix + EPower).
/// </summary>
public enum EPower
{
    RAIN,
    EARTHROTATE,
    RIFT,
    CELESTIAL
}
