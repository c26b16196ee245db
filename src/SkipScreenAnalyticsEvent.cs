/// <summary>
/// Analytics event named "Tutorial.Skip_Screen." plus the name, so "Intro" gives
/// "Tutorial.Skip_Screen.Intro".
/// </summary>
public class SkipScreenAnalyticsEvent : AnalyticsEvent
{
	public SkipScreenAnalyticsEvent(string name, params IAnalyticsEventAttribute[] attributes) : base("Tutorial.Skip_Screen." + name, attributes) { }
}
