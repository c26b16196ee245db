/// <summary>
/// Reported as "Facebook.Legal_Response"; the attributes are passed straight to the base.
/// </summary>
public class FacebookLegalResponseAnalyticsEvent : AnalyticsEvent
{
	public FacebookLegalResponseAnalyticsEvent(params IAnalyticsEventAttribute[] attributes) : base("Facebook.Legal_Response", attributes) { }
}
