/*
 * Decides free slot attempts from two timestamps and an interval in whole hours, all fixed at
 * construction.
 */
using System;

public class SlotMachineTimeHandler
{
	private DateTime lastTimeAttemptGiven;
	private DateTime currentTime;
	private TimeSpan timeBetweenAdds;
	private TimeSpan timeForMultiplierReset;
	
	public SlotMachineTimeHandler(DateTime lastTimeAttemptGiven, DateTime currentTime, int hoursBetweenAdds)
	{
		this.lastTimeAttemptGiven = lastTimeAttemptGiven;
		this.currentTime = currentTime;
		this.timeBetweenAdds = new TimeSpan(hoursBetweenAdds, 0, 0);
	}
	
	public bool ShouldGiveFreeAttempt()
	{	
		TimeSpan dif = currentTime - lastTimeAttemptGiven;
		// True once the gap reaches the interval; with 4 hours, a gap of exactly 4 hours already
		// qualifies.
		bool addFreeAttempt = dif.TotalHours >= timeBetweenAdds.TotalHours;

		return addFreeAttempt;
	}
	
	public bool ShouldMarkFreeAttemptAsUnused()
	{
		TimeSpan dif = currentTime - lastTimeAttemptGiven;
		double dividedHours = dif.TotalHours/timeBetweenAdds.TotalHours;

		// With a 4-hour interval a 9-hour gap gives 2.25, truncated to 2, so true; a 7-hour gap
		// gives 1 and false.
		return (int)dividedHours > 1; // if there's only one value, no free attempt were saved and none should be removed
	}
}
