/// <summary>
/// A deferred piece of work, run by an NTTimeline when its event falls due.
/// </summary>
public abstract class NTCommand
{
	public abstract void Execute();
}
