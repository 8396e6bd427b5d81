namespace LantaRa
{
    /// <summary>
    /// The languages of the game's texts: the two its code is written in. Menu buttons name them by
    /// their value names, and the upper-cased name picks the localised intro film.
    /// </summary>
    public enum LanguageCode
    {
        English,
        Spanish
    }
}
