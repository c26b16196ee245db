/*
 * Passes until the player's HasCompletedFirstTwentyMinutes flag is set, by returning its negation.
 */
using UnityEngine;

public class IGM_IsInTutorial : IGMConditionEvent
{
	public override bool Evaluate(GameObject owner)
	{
		CustomisationPlayer player = 
			CustomisationPlayer.GetPersistentInstance();
		
		return !player.HasCompletedFirstTwentyMinutes;
	}
}
