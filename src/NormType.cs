/// <summary>
/// Chooses Normals, Vertices or Average, with underlying values 0, 1 and 2.
/// </summary>
public enum NormType
{
    Normals,
    Vertices,
    Average
}
