/// <summary>
/// Endless mode: plays the easy, medium and hard chains, then keeps rebuilding the hard chain for
/// as long as the player survives.
/// </summary>
public class LevelFlowEndlessRunner : LevelFlowChain
{
	private LevelFlowFactory factory;
	private FlowEndlessChainParameters hardChain;
	private EndlessEnemyScaleUpMonitor monitor;
	private LevelFlow repeat;

	public LevelFlowEndlessRunner(FlowRunner runner, LevelFlowFactory factory, FlowEndlessChainParameters hardChain, EndlessEnemyScaleUpMonitor monitor)
		: base(runner)
	{
		this.factory = factory;
		this.hardChain = hardChain;
		this.monitor = monitor;
	}

	public new void OnRunnerFinished()
	{
		hardChain.StartWave = 0;
		hardChain.InsertCutscene = false;
		repeat = factory.ConstructLevelFlow(hardChain, OnRunnerFinished);
		repeat.Start();
	}

	public override void Update(float deltaTime)
	{
		if (repeat != null)
		{
			repeat.Update(deltaTime);
		}
		else
		{
			base.Update(deltaTime);
		}
	}

	public override void Cancel()
	{
		if (repeat != null)
		{
			repeat.Cancel();
		}
		base.Cancel();
	}
}
