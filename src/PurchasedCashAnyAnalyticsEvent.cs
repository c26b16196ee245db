/// <summary>
/// Analytics event under the fixed name "Purchase.Cash_Any", with the caller's attributes.
/// </summary>
public class PurchasedCashAnyAnalyticsEvent : AnalyticsEvent
{
	public PurchasedCashAnyAnalyticsEvent(params IAnalyticsEventAttribute[] attributes) : base("Purchase.Cash_Any", attributes) { }
}
