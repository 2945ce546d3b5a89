/// <summary>
/// Lists Ice, Glass, Jelly, Plastic and Custom, numbered 0 to 4 by default.
/// </summary>
public enum MeltMat
{
    Ice,
    Glass,
    Jelly,
    Plastic,
    Custom
}
