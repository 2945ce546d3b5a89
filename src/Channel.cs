/// <summary>
/// Lists the red, green, blue and alpha channels, numbered 0 to 3 by default.
/// </summary>
public enum Channel
{
    Red,
    Green,
    Blue,
    Alpha
}
