/*
 * Passes once at least amount units have gone by since the player last bought an endless perk.
 * Time is measured in UTC days, hours or minutes, or counted in sessions, and any other time type
 * fails.
 */
using UnityEngine;
using System;


public class IGM_HasNotBoughtEndlessPerksFor : IGMConditionEvent
{
	public IGMTimeType timeType;
	public int amount;
	
	public override bool Evaluate(GameObject owner)
	{
		CustomisationPlayer player = 
            CustomisationPlayer.GetPersistentInstance();
		
		if (timeType == IGMTimeType.Days)
		{
			// The totals are fractional, so with an amount of 1, 1.5 days passes and 0.9 days
			// fails.
			return (DateTime.UtcNow - player.TimeLastEndlessPerkBought).TotalDays >= amount;
		}
		else if (timeType == IGMTimeType.Hours)
		{
			return (DateTime.UtcNow - player.TimeLastEndlessPerkBought).TotalHours >= amount;
		}
		else if (timeType == IGMTimeType.Sessions)
		{
			return player.SessionsSinceLastEndlessPerkBought >= amount;
		} 
		else if (timeType == IGMTimeType.Minutes)
		{
			return (DateTime.UtcNow - player.TimeLastEndlessPerkBought).TotalMinutes >= amount;
		}
	
		return false;
	}
}
