/// <summary>
/// The story chapters; each name is the save key that unlocks it. MEMORY_INTRO must stay first:
/// GUI_StoryMenu counts chapter buttons from 1. The later chapters are numbered; the story menu
/// holds one chapter for each.
/// </summary>
public enum StoryChapterName
{
    MEMORY_INTRO = 0,
    MEMORY_1,
    MEMORY_2,
    MEMORY_3
}
