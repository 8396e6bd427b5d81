/// <summary>
/// The story chapters; each name is the save key that unlocks it. MEMORY_INTRO must stay first:
/// GUI_StoryMenu counts chapter buttons from 1.
/// </summary>
public enum StoryChapterName
{
    MEMORY_INTRO = 0
}
