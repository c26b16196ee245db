/// <summary>
/// Runs a PlayMaker FSM prefab instance and completes once the instance is destroyed.
/// </summary>
public class LevelFlowRunFSM : LevelFlow
{
	private PlayMakerFSM fsm;

	public LevelFlowRunFSM(PlayMakerFSM fsm)
	{
		this.fsm = fsm;
	}

	public override void Update(float deltaTime)
	{
		if (fsm == null)
		{
			Complete();
		}
	}

	public override void Cancel()
	{
		if (fsm != null)
		{
			UnityEngine.Object.Destroy(fsm.gameObject);
		}
	}
}
