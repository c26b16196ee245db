/// <summary>
/// Analytics event under the fixed name "SlotMachine.Close", with the caller's attributes.
/// </summary>
public class SlotMachineCloseEvent : AnalyticsEvent
{
	public SlotMachineCloseEvent(params IAnalyticsEventAttribute[] attributes) : base("SlotMachine.Close", attributes) { }
}
