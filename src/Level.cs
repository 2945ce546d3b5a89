/// <summary>
/// Serializable level record: id, required points, validity flag, 64 stage slots.
/// </summary>
[System.Serializable]
public class Level
{
	public int id;
	public int pointsRequired;
	public bool valid;

	public Stage[] stages = new Stage[64];
}
