using UnityEngine;

/// <summary>
/// PUZZ-18394
/// Condition used to fire an IGM node only if mission was completed.
/// </summary>
public class IGM_MissionSuccess : IGMConditionEvent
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

        // Only the result is compared, so any successful mission passes whatever level it was.
        return (reportCard.result == FrontendReportCard.Result.Success);
    }
}
