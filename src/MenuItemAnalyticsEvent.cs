/// <summary>
/// Analytics event named with a "Menu." prefix: "Open" becomes "Menu.Open".
/// </summary>
public class MenuItemAnalyticsEvent : AnalyticsEvent
{
	public MenuItemAnalyticsEvent(string name, params IAnalyticsEventAttribute[] attributes) : base("Menu." + name, attributes) { }
}
