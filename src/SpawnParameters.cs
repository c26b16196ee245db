/// <summary>
/// Spawn settings that flows change between waves and waves read when they spawn enemies.
/// </summary>
public class SpawnParameters
{
	public enum SpawnSide
	{
		SpawnLeft,
		SpawnRight,
		SpawnBoth
	}

	public static SpawnSide ValidSpawnSides = SpawnSide.SpawnBoth;
	/// <summary>
	/// Set by a max-enemies flow; 0 leaves each wave's own cap.
	/// </summary>
	public static int MaxEnemiesOnscreen = 0;
	public static float SpawnDistanceFromPlayer = 5f;

	public static void Reset()
	{
		ValidSpawnSides = SpawnSide.SpawnBoth;
		MaxEnemiesOnscreen = 0;
	}
}
