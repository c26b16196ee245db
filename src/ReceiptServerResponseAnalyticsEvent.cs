/// <summary>
/// Analytics event under the fixed name "IAP.Receipt_Server_Response", with the caller's
/// attributes.
/// </summary>
public class ReceiptServerResponseAnalyticsEvent : AnalyticsEvent
{
	public ReceiptServerResponseAnalyticsEvent(params IAnalyticsEventAttribute[] attributes) : base("IAP.Receipt_Server_Response", attributes) { }
}
