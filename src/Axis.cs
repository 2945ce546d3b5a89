/// <summary>
/// Enumerates the X, Y and Z axes, numbered 0 to 2 by default.
/// </summary>
public enum Axis
{
    X,
    Y,
    Z
}
