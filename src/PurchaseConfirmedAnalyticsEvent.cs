/// <summary>
/// Analytics event under the fixed name "IAP.Purchase_Confirmed", with the caller's attributes.
/// </summary>
public class PurchaseConfirmedAnalyticsEvent : AnalyticsEvent
{
	public PurchaseConfirmedAnalyticsEvent(params IAnalyticsEventAttribute[] attributes) : base("IAP.Purchase_Confirmed", attributes) { }
}
