/// <summary>
/// Analytics event under the fixed name "SlotMachine.Open", with the caller's attributes.
/// </summary>
public class SlotMachineOpenEvent : AnalyticsEvent
{
	public SlotMachineOpenEvent(params IAnalyticsEventAttribute[] attributes) : base("SlotMachine.Open", attributes) { }
}
