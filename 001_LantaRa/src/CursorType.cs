/// <summary>
/// Kinds of the on-screen cursor; CursorData holds one sprite per value and serves the first five.
/// No value is named in code: the kinds are chosen in the Inspector. The first four follow
/// CursorManager's hardware cursors (default, over, drag, the sun's target); the fifth is a hidden
/// cursor.
/// </summary>
public enum CursorType
{
    DEFAULT,
    OVER,
    DRAG,
    TARGET,
    HIDDEN
}
