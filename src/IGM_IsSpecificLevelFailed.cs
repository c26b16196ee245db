using UnityEngine;

/// <summary>
/// PUZZ-19524
/// Condition used to fire an event only if specified level failed.
/// </summary>
public class IGM_IsSpecificLevelFailed : IGMConditionEvent
{
    /// <summary>
    /// Holds the district of the level you want to check states against.
    /// </summary>
    public int district;
    /// <summary>
    /// Holds the tower of the level you want to check states against.
    /// </summary>
    public int tower;
    /// <summary>
    /// Holds the floor of the level you want to check states against.
    /// </summary>
    public int floor;

    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    public override bool Evaluate(GameObject owner)
    {
        // Without the customisation scene object there is no report card to read, so the condition
        // is false.
        GameObject go = GameObject.Find("CustomisationCentral");
        if (!go)
        {
            return false;
        }

        FrontendRewardMediator mediatorInst = FrontendRewardMediator.GetFromCustomisationCentral();
        FrontendReportCard reportCard = mediatorInst.GetReportCard();

        // Same match as the completed-level check, but only a Failure result passes, including
        // failures by time-out.
        return reportCard.district == district && reportCard.tower == tower && reportCard.floor == floor && reportCard.result == FrontendReportCard.Result.Failure;
    }
}
