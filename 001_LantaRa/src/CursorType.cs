/// <summary>
/// Kinds of the on-screen cursor; CursorData holds one sprite per value and serves the first five.
/// No value is named in code: the kinds are chosen in the Inspector.
/// </summary>
public enum CursorType
{
}
