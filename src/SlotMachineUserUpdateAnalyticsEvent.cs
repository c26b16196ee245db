/// <summary>
/// A user-update analytics event that hands its attributes straight to the base.
/// </summary>
public class SlotMachineUserUpdateAnalyticsEvent : UserUpdateAnalyticsEvent
{
	public SlotMachineUserUpdateAnalyticsEvent(params IAnalyticsEventAttribute[] attributes) : base(attributes) { }
}
