/// <summary>
/// A wave of bosses, fought one after another.
/// </summary>
public class LevelFlowBossWave : LevelFlowLinearWave
{
	public LevelFlowBossWave(WaveEnemies enemies, int maxEnemiesOnscreen) : base(enemies, maxEnemiesOnscreen) { }
}
