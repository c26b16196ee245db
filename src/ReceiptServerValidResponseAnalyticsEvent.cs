/// <summary>
/// Sent twice for a verified receipt: named after the product, then (isAny) as the "Any" event.
/// </summary>
public class ReceiptServerValidResponseAnalyticsEvent : AnalyticsEvent
{
	public ReceiptServerValidResponseAnalyticsEvent(IAnalyticsEventAttribute sessionID, AnalyticsAttributes.StoreProductId productId, IAnalyticsEventAttribute currency,
		IAnalyticsEventAttribute spent, IAnalyticsEventAttribute timeOfDay, IAnalyticsEventAttribute currencyType, IAnalyticsEventAttribute received, IAnalyticsEventAttribute level,
		IAnalyticsEventAttribute progress, IAnalyticsEventAttribute gameTime, IAnalyticsEventAttribute missionTime, IAnalyticsEventAttribute endlessTime, bool isAny)
		: base("IAP.Receipt_Valid." + (isAny ? "Any" : productId.TextValue), sessionID, productId, currency, spent, timeOfDay, currencyType, received, level, progress,
			gameTime, missionTime, endlessTime)
	{ }
}
