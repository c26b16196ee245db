/// <summary>
/// Analytics event named Endless.Died, carrying the attributes handed to its constructor.
/// </summary>
public class EndlessModeDiedAnalyticsEvent : AnalyticsEvent
{
	public EndlessModeDiedAnalyticsEvent(params IAnalyticsEventAttribute[] attributes) : base("Endless.Died", attributes) { }
}
