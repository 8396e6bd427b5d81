/// <summary>
/// Kinds of effect in the SFX pools; the effects are chosen in the Inspector (SFXData). INVALID and
/// COUNT are no effect.
/// </summary>
public enum SFXEnum
{
    INVALID = -1,
    COUNT
}
