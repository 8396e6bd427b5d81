namespace LantaRa
{
    /// <summary>
    /// Graphics quality levels; GUI_GraphicSettings saves and switches on them as the ints 1 to 3.
    /// </summary>
    public enum QualityLevel
    {
        LOW = 1,
        MEDIUM = 2,
        HIGH = 3
    }
}
