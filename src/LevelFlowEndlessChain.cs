/// <summary>
/// An endless-mode chain of groups of three flows (wave, vending break, cutscene). It starts at
/// startWave's group, plays IntroFlow first when insertCutscene is set, and reports each finished
/// flow to the analytics submitter and the FSM finish reporter.
/// </summary>
public class LevelFlowEndlessChain : LevelFlowChain
{
	public int startWave;
	public bool insertCutscene;
	public EndlessAnalyticsSubmitter analytics;
	public FlowParameters IntroFlow;
	public FlowFinishReporter flowFinishReporter;

	public LevelFlowEndlessChain(FlowRunner runner) : base(runner) { }

	public override void Start()
	{
		int first = startWave * 3;
		if (first >= runner.FlowCount)
		{
			Complete();
			return;
		}
		if (analytics != null)
		{
			runner.SetFlowCompletedDelegate(analytics.OnEndlessWaveComplete);
		}
		if (flowFinishReporter != null)
		{
			runner.SetFlowCompletedDelegate(flowFinishReporter.OnFlowFinish);
		}
		if (insertCutscene && IntroFlow != null)
		{
			runner.InsertFlowParameters(first, IntroFlow);
		}
		runner.Start(first);
	}
}
