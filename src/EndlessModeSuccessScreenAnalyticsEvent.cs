/// <summary>
/// Analytics event named Endless.Success_Screen, carrying the attributes handed to its constructor.
/// </summary>
public class EndlessModeSuccessScreenAnalyticsEvent : AnalyticsEvent
{
	public EndlessModeSuccessScreenAnalyticsEvent(params IAnalyticsEventAttribute[] attributes) : base("Endless.Success_Screen", attributes) { }
}
