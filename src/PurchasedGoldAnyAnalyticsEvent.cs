/// <summary>
/// Analytics event under the fixed name "Purchase.Gold_Any", with the caller's attributes.
/// </summary>
public class PurchasedGoldAnyAnalyticsEvent : AnalyticsEvent
{
	public PurchasedGoldAnyAnalyticsEvent(params IAnalyticsEventAttribute[] attributes) : base("Purchase.Gold_Any", attributes) { }
}
