/// <summary>
/// An endless chain whose waves keep their configured order (easy and medium difficulty).
/// </summary>
public class LevelFlowSortedEndlessChain : LevelFlowEndlessChain
{
	public LevelFlowSortedEndlessChain(FlowRunner runner) : base(runner) { }
}
