/// <summary>
/// A UserUpdateAnalyticsEvent subtype that passes its attributes straight to the base.
/// </summary>
public class IAPUserUpdateAnalyticsEvent : UserUpdateAnalyticsEvent
{
	public IAPUserUpdateAnalyticsEvent(params IAnalyticsEventAttribute[] attributes) : base(attributes) { }
}
