/// <summary>
/// Analytics event named Currency.Earned_Gold, carrying whatever attributes the caller passes.
/// </summary>
public class EarnedGoldAnalyticsEvent : AnalyticsEvent
{
	public EarnedGoldAnalyticsEvent(params IAnalyticsEventAttribute[] attributes) : base("Currency.Earned_Gold", attributes) { }
}
