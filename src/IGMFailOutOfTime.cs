/*
 * Condition true on floor completion when the report card records a failure caused by running out
 * of time; false if no reward mediator is found.
 */
using UnityEngine;
using System;

public class IGMFailOutOfTime : IGMCondition
{
	public IGMFailOutOfTime()
	{
	}

	public override void OnFloorComplete()
	{
		Boolean failedByTime = false;
		FrontendRewardMediator reward = FrontendRewardMediator.GetFromCustomisationCentral();
		if (reward)
		{
			FrontendReportCard report = reward.GetReportCard();
			failedByTime = (((report.result == FrontendReportCard.Result.Failure) && report.isOutOfTime));
		}
		BaseDoFloorUpdate(failedByTime);
	}
}
