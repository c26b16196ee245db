/*
 * Condition true on floor completion when the report card shows a successful run that completed
 * district 1; false if no reward mediator is found.
 */
using UnityEngine;
using System;

public class IGMCompleteDistrict1 : IGMCondition
{
	public IGMCompleteDistrict1()
	{
	}

	public override void OnFloorComplete()
	{
		Boolean completedDistrictOne = false;
		FrontendRewardMediator reward = FrontendRewardMediator.GetFromCustomisationCentral();
		if (reward)
		{
			FrontendReportCard report = reward.GetReportCard();
			completedDistrictOne = (((report.result == FrontendReportCard.Result.Success) && report.isDistrictComplete && (report.district == 1)));
		}
		BaseDoFloorUpdate(completedDistrictOne);
	}
}
