/// <summary>
/// Reported as "Facebook.Logout"; the attributes are passed straight to the base.
/// </summary>
public class FacebookLogoutAnalyticsEvent : AnalyticsEvent
{
	public FacebookLogoutAnalyticsEvent(params IAnalyticsEventAttribute[] attributes) : base("Facebook.Logout", attributes) { }
}
