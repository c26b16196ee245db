/// <summary>
/// Sets attributes on the player's profile instead of recording a named event.
/// </summary>
public class UserUpdateAnalyticsEvent : AnalyticsEvent
{
	public UserUpdateAnalyticsEvent(params IAnalyticsEventAttribute[] attributes) : base("UserUpdate", attributes) { }

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitUserUpdateEvent(this);
	}
}
