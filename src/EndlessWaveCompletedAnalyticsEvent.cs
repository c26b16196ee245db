/// <summary>
/// Reported as "Endless.Wave_Completed"; the attributes are passed straight to the base.
/// </summary>
public class EndlessWaveCompletedAnalyticsEvent : AnalyticsEvent
{
	public EndlessWaveCompletedAnalyticsEvent(params IAnalyticsEventAttribute[] attributes) : base("Endless.Wave_Completed", attributes) { }
}
