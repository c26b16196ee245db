/// <summary>
/// Completes as soon as it starts.
/// </summary>
public class LevelFlowSkip : LevelFlow
{
	public override void Start() { Complete(); }
}
