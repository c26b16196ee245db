/// <summary>
/// An analytics event always named "Tutorial.Intro_Movie", carrying only the given attributes.
/// </summary>
public class IntroMovieAnalyticsEvent : AnalyticsEvent
{
	public IntroMovieAnalyticsEvent(params IAnalyticsEventAttribute[] attributes) : base("Tutorial.Intro_Movie", attributes) { }
}
