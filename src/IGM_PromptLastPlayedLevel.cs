/*
 * Refreshes the item, perk and dojo analytics IDs, then reloads the level just played.
 */
using UnityEngine;

public class IGM_PromptLastPlayedLevel : IGMActionEvent
{
	public override bool Execute ()
	{
		AnalyticsSubmitter.UpdateItemSwrveIDs();
		AnalyticsSubmitter.UpdatePerkSwrveIDs();
		AnalyticsSubmitter.UpdateDojoSwrveIDs();
		LevelManager.Instance.LoadLevelJustPlayed();
		
		return true;
	}
}
