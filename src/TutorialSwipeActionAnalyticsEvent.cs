/// <summary>
/// An analytics event named "Tutorial.Swipe", carrying the given attributes.
/// </summary>
public class TutorialSwipeActionAnalyticsEvent : AnalyticsEvent
{
	public TutorialSwipeActionAnalyticsEvent(params IAnalyticsEventAttribute[] attributes) : base("Tutorial.Swipe", attributes) { }
}
