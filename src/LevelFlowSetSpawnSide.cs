/// <summary>
/// Sets the sides later waves may spawn enemies from.
/// </summary>
public class LevelFlowSetSpawnSide : LevelFlow
{
	private SpawnParameters.SpawnSide sides;

	public LevelFlowSetSpawnSide(SpawnParameters.SpawnSide sides)
	{
		this.sides = sides;
	}

	public override void Start()
	{
		SpawnParameters.ValidSpawnSides = sides;
		Complete();
	}
}
