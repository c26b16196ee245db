using System.Collections.Generic;

/// <summary>
/// Hands the attack speeds for later waves to the AI coordinator.
/// </summary>
public class LevelFlowSetEnemySpeeds : LevelFlow
{
	private List<float> speeds;

	public LevelFlowSetEnemySpeeds(List<float> speeds)
	{
		this.speeds = speeds;
	}

	public override void Start()
	{
		SingletonBehaviour<AICoordinator>.Instance.SetAttackSpeeds(speeds);
		Complete();
	}
}
