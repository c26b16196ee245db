/// <summary>
/// An analytics event named "Tutorial.Tap", carrying the given attributes.
/// </summary>
public class TutorialTapActionAnalyticsEvent : AnalyticsEvent
{
	public TutorialTapActionAnalyticsEvent(params IAnalyticsEventAttribute[] attributes) : base("Tutorial.Tap", attributes) { }
}
