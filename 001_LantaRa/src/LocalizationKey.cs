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
    LOC_ADV_CLOUDSAVE
}
