/// <summary>
/// An analytics event whose name gets the "IGM." prefix, so "Shown" becomes "IGM.Shown".
/// </summary>
public class IGMPopupAnalyticsEvent : AnalyticsEvent
{
	public IGMPopupAnalyticsEvent(string name, params IAnalyticsEventAttribute[] attributes) : base("IGM." + name, attributes) { }
}
