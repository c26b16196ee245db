/// <summary>
/// Analytics event named "Purchase.Cash." plus the name, so "Starter" gives
/// "Purchase.Cash.Starter".
/// </summary>
public class PurchasedCashAnalyticsEvent : AnalyticsEvent
{
	public PurchasedCashAnalyticsEvent(string name, params IAnalyticsEventAttribute[] attributes) : base("Purchase.Cash." + name, attributes) { }
}
