/*
 * Returns the district-complete flag from the reward mediator's report card, and fails early when
 * no CustomisationCentral object exists in the scene.
 */
using UnityEngine;


public class IGM_IsDistrictComplete : IGMConditionEvent
{
	public override bool Evaluate(GameObject owner)
	{
		GameObject co = GameObject.Find("CustomisationCentral");
		
		if (co == null)
			return false;

		FrontendRewardMediator rewardMediator = FrontendRewardMediator.GetFromCustomisationCentral();
		FrontendReportCard reportCard = rewardMediator.GetReportCard();
		
		return reportCard.isDistrictComplete;
	}
}
