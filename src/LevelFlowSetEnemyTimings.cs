using System.Collections.Generic;

/// <summary>
/// Hands the times between attacks for later waves to the AI coordinator.
/// </summary>
public class LevelFlowSetEnemyTimings : LevelFlow
{
	private List<float> timings;

	public LevelFlowSetEnemyTimings(List<float> timings)
	{
		this.timings = timings;
	}

	public override void Start()
	{
		SingletonBehaviour<AICoordinator>.Instance.SetAttackTimings(timings);
		Complete();
	}
}
