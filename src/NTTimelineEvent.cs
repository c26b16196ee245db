/// <summary>
/// A command to run Time seconds after it is scheduled on an NTTimeline.
/// </summary>
public class NTTimelineEvent
{
	public float Time;
	public NTCommand Command;

	public NTTimelineEvent(float time, NTCommand command)
	{
		Time = time;
		Command = command;
	}
}
