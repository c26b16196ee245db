using UnityEngine;

/// <summary>
/// PUZZ-2309
/// Condition used check to see when a tower has been completed.
/// </summary>
public class IGM_IsTowerComplete : IGMConditionEvent
{
    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    public override bool Evaluate(GameObject owner)
    {
        // No customisation scene object means no report card, so this reports false.
        GameObject go = GameObject.Find("CustomisationCentral");
        if (!go)
        {
            return false;
        }

        FrontendRewardMediator mediatorInst = FrontendRewardMediator.GetFromCustomisationCentral();
        FrontendReportCard reportCard = mediatorInst.GetReportCard();

        // Reads only the tower flag on the last report card; the result of the mission itself is
        // not checked.
        return (reportCard.isTowerComplete);
    }
}
