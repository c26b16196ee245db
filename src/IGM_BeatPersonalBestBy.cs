/*
 * Passes when the wave reached in the last endless run, taken from the persistent menu bridge's
 * report card, beats the player's previous highest wave by at least difference.
 */
using UnityEngine;


public class IGM_BeatPersonalBestBy : IGMConditionEvent
{
	public int difference;
	
	public override bool Evaluate(GameObject owner)
	{
		CustomisationPlayer player = 
            CustomisationPlayer.GetPersistentInstance();
		FrontendMenuBridge bridge = 
            FrontendMenuBridge.GetPersistentMenuBridge();
		
		if (bridge != null)
		{
			FrontendEndlessReportCard endlessReport = bridge.endlessReport;
			
			if (endlessReport != null)
			{
				// E.g. wave 25 against a previous best of 20 with difference 5 gives 5 >= 5, which
				// passes.
				return (endlessReport.WaveReached - player.LastHighestWaveReached) >= difference;
			}
		}
		
		return false;
	}
}
