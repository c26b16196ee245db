/*
 * Matches the status of the last endless run, read from the persistent menu bridge's report card,
 * against completeType. Died and Quit each need that exact status, while Any accepts every status
 * other than None. A missing bridge or report fails.
 */
using UnityEngine;


public class IGM_EndlessComplete : IGMConditionEvent
{
	public enum CompleteType
	{
		Any,
		Quit,
		Died,
	}
	
	public CompleteType completeType;
	
	public override bool Evaluate(GameObject owner)
	{
		FrontendMenuBridge bridge = FrontendMenuBridge.GetPersistentMenuBridge();
		
		if (bridge != null)
		{
			FrontendEndlessReportCard endlessReport = bridge.endlessReport;
			
			if (endlessReport != null)
			{
				// None counts as no finished run, so it fails for every completeType, Any
				// included.
				if (endlessReport.Status == FrontendEndlessReportCard.EndlessStatus.None)
				{
					return false;
				}
				if (endlessReport.Status == FrontendEndlessReportCard.EndlessStatus.Died &&
					completeType == CompleteType.Died)
				{
					return true;
				}
				if (endlessReport.Status == FrontendEndlessReportCard.EndlessStatus.Quit &&
					completeType == CompleteType.Quit)
				{
					return true;
				}
				if (endlessReport.Status != FrontendEndlessReportCard.EndlessStatus.None &&
					completeType == CompleteType.Any)
				{
					return true;
				}
			}
		}
		
		return false;
	}
}
