/// <summary>
/// An AnalyticsEvent subtype that passes its name and attributes straight to the base.
/// </summary>
public class IAPAnalyticsEvent : AnalyticsEvent
{
	public IAPAnalyticsEvent(string name, params IAnalyticsEventAttribute[] attributes) : base(name, attributes) { }
}
