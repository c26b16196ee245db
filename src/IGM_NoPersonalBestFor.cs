/*
 * Passes on a repeating schedule counted from when the player last reached a new highest wave, in
 * UTC days, hours or minutes or in sessions since then. The elapsed count must be a positive
 * multiple of amount. amount must be non-zero, because the % operator throws DivideByZeroException
 * on zero.
 */
using UnityEngine;
using System;


public class IGM_NoPersonalBestFor : IGMConditionEvent
{
	public IGMTimeType timeType;
	public int amount;
	
	public override bool Evaluate(GameObject owner)
	{
		CustomisationPlayer player = 
            CustomisationPlayer.GetPersistentInstance();
		
		if (timeType == IGMTimeType.Days)
		{
			TimeSpan timeSinceWaveReached = (DateTime.UtcNow - player.TimeHighestWaveReached);
			
			// Totals are truncated to whole units, e.g. 2.0001 days counts as 2, so the time
			// branches pass throughout every amount-th unit.
			return (long)timeSinceWaveReached.TotalDays % amount == 0 && (long)timeSinceWaveReached.TotalDays > 0;
		}
		else if (timeType == IGMTimeType.Hours)
		{
			TimeSpan timeSinceWaveReached = (DateTime.UtcNow - player.TimeHighestWaveReached);
			
			return (long)timeSinceWaveReached.TotalHours % amount == 0 && (long)timeSinceWaveReached.TotalHours > 0;
		}
		else if (timeType == IGMTimeType.Sessions)
		{
			// E.g. with an amount of 3, session counts 3, 6 and 9 pass, 0 fails the > 0 test, and
			// 4 fails the modulo.
			return player.SessionsSinceHighestWaveReached % amount == 0 &&
				player.SessionsSinceHighestWaveReached > 0;
		} 
		else if (timeType == IGMTimeType.Minutes)
		{
			TimeSpan timeSinceWaveReached = (DateTime.UtcNow - player.TimeHighestWaveReached);
			
			return (long)timeSinceWaveReached.TotalMinutes % amount == 0 && (long)timeSinceWaveReached.TotalMinutes > 0;
		}
		
		return false;
	}
}
