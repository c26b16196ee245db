/// <summary>
/// Runtime record of the level in play: the sections played so far.
/// </summary>
public class LevelData
{
	public int SectionsCompleted;
}
