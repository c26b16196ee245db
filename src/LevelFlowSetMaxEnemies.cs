/// <summary>
/// Caps how many enemies later waves keep on screen at once.
/// </summary>
public class LevelFlowSetMaxEnemies : LevelFlow
{
	private int maxEnemies;

	public LevelFlowSetMaxEnemies(int maxEnemies)
	{
		this.maxEnemies = maxEnemies;
	}

	public override void Start()
	{
		SpawnParameters.MaxEnemiesOnscreen = maxEnemies;
		Complete();
	}
}
