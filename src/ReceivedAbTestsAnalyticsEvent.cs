/// <summary>
/// Analytics event under the fixed name "AbTests.Received", with the caller's attributes.
/// </summary>
public class ReceivedAbTestsAnalyticsEvent : AnalyticsEvent
{
	public ReceivedAbTestsAnalyticsEvent(params IAnalyticsEventAttribute[] attributes) : base("AbTests.Received", attributes) { }
}
