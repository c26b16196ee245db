using UnityEngine;

/// <summary>
/// PUZZ-2309
/// Condition used to fire an IGM node only if the mission failed by because you took too long.
/// </summary>
public class IGM_MissionFailed_TimedOut : IGMConditionEvent
{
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

        // Only a Failure flagged as out of time passes; the death check covers every other
        // Failure.
        return (reportCard.result == FrontendReportCard.Result.Failure && reportCard.isOutOfTime);
    }
}
