using UnityEngine;
using System;


/// <summary>
/// True on exact multiples of amount since the best wave was reached, for periodic reminders.
/// </summary>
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
			
			// Fractional totals rarely hit an exact multiple, e.g. 2.0001 days % 2 isn't 0, so the
			// time branches only pass at exact instants.
			return timeSinceWaveReached.TotalDays % amount == 0 && timeSinceWaveReached.TotalDays > 0;
		}
		else if (timeType == IGMTimeType.Hours)
		{
			TimeSpan timeSinceWaveReached = (DateTime.UtcNow - player.TimeHighestWaveReached);
			
			return timeSinceWaveReached.TotalHours % amount == 0 && timeSinceWaveReached.TotalHours > 0;
		}
		else if (timeType == IGMTimeType.Sessions)
		{
			// Sessions are whole numbers, so this fires every amount sessions, e.g. 3, 6, 9 for
			// amount 3.
			return player.SessionsSinceHighestWaveReached % amount == 0 &&
				player.SessionsSinceHighestWaveReached > 0;
		} 
		else if (timeType == IGMTimeType.Minutes)
		{
			TimeSpan timeSinceWaveReached = (DateTime.UtcNow - player.TimeHighestWaveReached);
			
			return timeSinceWaveReached.TotalMinutes % amount == 0 && timeSinceWaveReached.TotalMinutes > 0;
		}
		
		return false;
	}
}
