/// <summary>
/// Runs a nested list of flows through its own FlowRunner; completes when the runner finishes.
/// </summary>
public class LevelFlowChain : LevelFlow
{
	protected FlowRunner runner;

	public LevelFlowChain(FlowRunner runner)
	{
		this.runner = runner;
	}

	public override void Start() { runner.Start(); }
	public override void Update(float deltaTime) { runner.Update(deltaTime); }
	public override void Cancel() { runner.ExitCleanly(); }

	public void OnRunnerFinished() { Complete(); }
}
