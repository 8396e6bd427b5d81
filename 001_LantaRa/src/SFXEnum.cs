/// <summary>
/// Kinds of effect in the SFX pools; each pool's kind is chosen in the Inspector (SFXData), and the
/// kinds here are those the scenes place. INVALID and COUNT are no effect.
/// </summary>
public enum SFXEnum
{
    INVALID = -1,
    DUST_IMPACT,
    WATER_SPLASH,
    ELECTRIC_SPARKS,
    COUNT
}
