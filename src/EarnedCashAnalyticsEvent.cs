/// <summary>
/// Analytics event named Currency.Earned_Cash, carrying whatever attributes the caller passes.
/// </summary>
public class EarnedCashAnalyticsEvent : AnalyticsEvent
{
	public EarnedCashAnalyticsEvent(params IAnalyticsEventAttribute[] attributes) : base("Currency.Earned_Cash", attributes) { }
}
