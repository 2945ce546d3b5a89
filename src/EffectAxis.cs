/// <summary>
/// Selects the X axis, the Y axis or both together, numbered 0, 1 and 2.
/// </summary>
public enum EffectAxis
{
    X,
    Y,
    XY
}
