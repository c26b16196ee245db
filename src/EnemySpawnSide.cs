/// <summary>
/// The side an enemy spawns from.
/// </summary>
public enum EnemySpawnSide
{
	/// <summary>
	/// Left is zero, so it is the default for any unassigned spawn side.
	/// </summary>
	Left = 0,
	Right = 1
}
