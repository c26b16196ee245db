/*
 * Condition true on floor completion when the report card records a failure that was not caused by
 * running out of time; false if no reward mediator is found.
 */
using UnityEngine;
using System;

public class IGMFailOutOfHealth : IGMCondition
{
	public IGMFailOutOfHealth()
	{
	}

	public override void OnFloorComplete()
	{
		Boolean failedByHealth = false;
		FrontendRewardMediator reward = FrontendRewardMediator.GetFromCustomisationCentral();
		if (reward)
		{
			FrontendReportCard report = reward.GetReportCard();
			failedByHealth = (((report.result == FrontendReportCard.Result.Failure) && !report.isOutOfTime));
		}
		BaseDoFloorUpdate(failedByHealth);
	}
}
