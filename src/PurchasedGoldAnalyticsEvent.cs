/// <summary>
/// Analytics event named "Purchase.Gold." plus the name, so "Pack" gives "Purchase.Gold.Pack".
/// </summary>
public class PurchasedGoldAnalyticsEvent : AnalyticsEvent
{
	public PurchasedGoldAnalyticsEvent(string name, params IAnalyticsEventAttribute[] attributes) : base("Purchase.Gold." + name, attributes) { }
}
