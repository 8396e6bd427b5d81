/// <summary>
/// Keys of the localised texts. NONE is the Inspector's "no text".
/// </summary>
public enum LocalizationKey
{
    NONE,
    LOC_ADV_NEWGAME,
    LOC_ADV_EXIT,
    LOC_ADV_BACKTOMAIN,
    LOC_ADV_TELEPORT,
    LOC_ADV_NEWRESOLUTION,
    LOC_TIP_PAUSE,
    LOC_TIP_MAP,
    LOC_TIP_PUZZLERESET,
    LOC_TIP_SUN,
    LOC_TIP_MOON,
    LOC_TIP_RIFT,
    LOC_TIP_MASK,
    LOC_TIP_FULLSCREEN,
    LOC_TIP_WINDOWED,
    LOC_ADV_CLOUDSAVE
}
