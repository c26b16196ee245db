/*
 * Passes when the player's stored highest endless level is greater than zero.
 */
using UnityEngine;


public class IGM_HasPlayedEndlessMode : IGMConditionEvent
{
	public override bool Evaluate(GameObject owner)
	{
		CustomisationPlayer player = 
            CustomisationPlayer.GetPersistentInstance();
		
		return player.EndlessHighestLevel > 0;
	}
}
