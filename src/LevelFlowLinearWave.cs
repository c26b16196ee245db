/// <summary>
/// Spawns a wave's enemies in order, keeping at most MaxEnemiesOnscreen alive at once, and completes
/// when every enemy has been spawned and killed.
/// </summary>
public class LevelFlowLinearWave : LevelFlow
{
	protected WaveEnemies enemies;
	protected EnemyPool pool;
	protected int maxEnemiesOnscreen;
	protected bool running;

	public LevelFlowLinearWave(WaveEnemies enemies, int maxEnemiesOnscreen)
	{
		this.enemies = enemies;
		this.maxEnemiesOnscreen = maxEnemiesOnscreen;
	}

	public void SetEnemyPool(EnemyPool pool)
	{
		this.pool = pool;
	}

	public int EnemiesRemaining { get { return enemies.Remaining + pool.LiveCount; } }

	public override void Start()
	{
		running = true;
	}

	public override void Update(float deltaTime)
	{
		if (!running)
		{
			return;
		}
		int max = SpawnParameters.MaxEnemiesOnscreen > 0 ? SpawnParameters.MaxEnemiesOnscreen : maxEnemiesOnscreen;
		while (enemies.Remaining > 0 && pool.LiveCount < max)
		{
			pool.Spawn(enemies.Next());
		}
		if (enemies.Remaining == 0 && pool.LiveCount == 0)
		{
			running = false;
			Complete();
		}
	}

	public override void Cancel()
	{
		running = false;
		pool.Clear();
	}
}
