/*
 * Refreshes the analytics IDs, then loads the level given by the 1-based district, tower and floor
 * fields.
 */
using UnityEngine;

public class IGM_PromptSpecificLevel : IGMActionEvent
{
	public int district;
	public int tower;
	public int floor;
	
	public override bool Execute ()
	{
		AnalyticsSubmitter.UpdateItemSwrveIDs();
		AnalyticsSubmitter.UpdatePerkSwrveIDs();
		AnalyticsSubmitter.UpdateDojoSwrveIDs();
		// The fields are made 0-based. For example, district 2, tower 1, floor 3 loads 1, 0, 2.
		LevelManager.Instance.LoadLevel(district - 1, tower - 1, floor - 1, false);
		
		return true;
	}
}
