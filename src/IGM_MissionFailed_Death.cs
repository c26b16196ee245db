using UnityEngine;

/// <summary>
/// PUZZ-18394
/// Condition used to fire an IGM node only if the mission failed due to the player dying.
/// </summary>
public class IGM_MissionFailed_Death : IGMConditionEvent {

    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    public override bool Evaluate(GameObject owner)
    {
        // Without the customisation scene object the condition is false.
        GameObject go = GameObject.Find("CustomisationCentral");
        if (!go)
        {
            return false;
        }

        FrontendRewardMediator mediatorInst = FrontendRewardMediator.GetFromCustomisationCentral();
        FrontendReportCard reportCard = mediatorInst.GetReportCard();

        // A Failure that was not a time-out counts as a death; this and the timed-out check never
        // both pass for one report card.
        return (reportCard.result == FrontendReportCard.Result.Failure && !reportCard.isOutOfTime);
    }
}
