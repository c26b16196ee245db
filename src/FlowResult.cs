/// <summary>
/// The outcome of starting a level flow.
/// </summary>
public enum FlowResult
{
	/// <summary>
	/// Only 3 means success; the default value, zero, is LevelFlowContainerNull.
	/// </summary>
	LevelFlowContainerNull = 0,
	LevelFlowContainerEmpty = 1,
	LevelFlowContainerExceeded = 2,
	LevelFlowStartSuccess = 3
}
