/// <summary>
/// Reported as "Facebook.Login"; the attributes are passed straight to the base.
/// </summary>
public class FacebookLoginAnalyticsEvent : AnalyticsEvent
{
	public FacebookLoginAnalyticsEvent(params IAnalyticsEventAttribute[] attributes) : base("Facebook.Login", attributes) { }
}
