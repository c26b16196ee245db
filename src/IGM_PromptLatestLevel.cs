/*
 * Refreshes the item, perk and dojo analytics IDs, then loads the latest level.
 */
using UnityEngine;

public class IGM_PromptLatestLevel : IGMActionEvent
{
    public override bool Execute ()
	{
        AnalyticsSubmitter.UpdateItemSwrveIDs();
		AnalyticsSubmitter.UpdatePerkSwrveIDs();
		AnalyticsSubmitter.UpdateDojoSwrveIDs();
        LevelManager.Instance.LoadLatestLevel();
		
		return true;
	}
}
