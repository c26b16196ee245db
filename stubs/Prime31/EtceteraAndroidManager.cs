// Stands in for Prime31's EtceteraAndroidManager (answers of the Android review prompt). No prompt is shown
// here, so the events are never raised.
using System;

public static class EtceteraAndroidManager
{
	public static event Action askForReviewWillOpenMarketEvent;
	public static event Action askForReviewRemindMeLaterEvent;
	public static event Action askForReviewDontAskAgainEvent;
}
