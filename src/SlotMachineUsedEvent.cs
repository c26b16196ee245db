/// <summary>
/// Analytics event under the fixed name "SlotMachine.Used", with the caller's attributes.
/// </summary>
public class SlotMachineUsedEvent : AnalyticsEvent
{
	public SlotMachineUsedEvent(params IAnalyticsEventAttribute[] attributes) : base("SlotMachine.Used", attributes) { }
}
