/*
 * Passes when the UTC time since the player's last endless play is at least amount days, hours or
 * minutes. The Sessions type has no branch here, so it falls through to false.
 */
using UnityEngine;
using System;


public class IGM_HasNotPlayedEndlessFor : IGMConditionEvent
{
	public IGMTimeType timeType;
	public int amount;
	
	public override bool Evaluate(GameObject owner)
	{
		CustomisationPlayer player = 
            CustomisationPlayer.GetPersistentInstance();
		
		// Computed once because every time branch reads the same span.
		TimeSpan timeSinceLastPlay = (DateTime.UtcNow - player.LastEndlessPlayTime);
		
		if (timeType == IGMTimeType.Days)
		{
			return timeSinceLastPlay.TotalDays >= amount;
		}
		else if (timeType == IGMTimeType.Hours)
		{
			return timeSinceLastPlay.TotalHours >= amount;
		}
		else if (timeType == IGMTimeType.Minutes)
		{
			return timeSinceLastPlay.TotalMinutes >= amount;
		}
		
		return false;
	}
}
