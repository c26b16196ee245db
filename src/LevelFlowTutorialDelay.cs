/// <summary>
/// The delay used in tutorial levels.
/// </summary>
public class LevelFlowTutorialDelay : LevelFlowDelay
{
	public LevelFlowTutorialDelay(float duration) : base(duration) { }
}
