/// <summary>
/// Analytics event under the fixed name "SlotMachine.Attempt_Added", with the caller's attributes.
/// </summary>
public class SlotMachineAttemptAddedEvent : AnalyticsEvent
{
	public SlotMachineAttemptAddedEvent(params IAnalyticsEventAttribute[] attributes) : base("SlotMachine.Attempt_Added", attributes) { }
}
