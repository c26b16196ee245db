/// <summary>
/// An analytics event named "Tutorial.Swipe." plus the given name, e.g. "Tutorial.Swipe.Up".
/// </summary>
public class TutorialSwipeActionAnalyticsEventAny : AnalyticsEvent
{
	public TutorialSwipeActionAnalyticsEventAny(string name, params IAnalyticsEventAttribute[] attributes) : base("Tutorial.Swipe." + name, attributes) { }
}
