/// <summary>
/// Analytics event under the fixed name "SlotMachine.Open_Average_Data", with the caller's
/// attributes.
/// </summary>
public class SlotMachineOpenAverageDataEvent : AnalyticsEvent
{
	public SlotMachineOpenAverageDataEvent(params IAnalyticsEventAttribute[] attributes) : base("SlotMachine.Open_Average_Data", attributes) { }
}
