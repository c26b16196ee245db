/// <summary>
/// Does nothing and never completes; stands in where no flow runs.
/// </summary>
public class LevelFlowStub : LevelFlow
{
}
