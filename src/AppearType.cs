/// <summary>
/// How a screen appears and goes (see AppearEffect): at once, fading, moving in, or growing from
/// small.
/// </summary>
public enum AppearType
{
    NONE,
    FADE,
    MOVE,
    SHRINK
}
