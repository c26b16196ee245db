using UnityEngine;

/// <summary>
/// PUZZ-19524
/// Condition used to fire an event only if a specific level been completed successfully.
/// </summary>
public class IGM_IsSpecificLevelComplete : IGMConditionEvent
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
        // The report card is only read when the customisation scene object exists; without it the
        // condition is false rather than touching the mediator.
        GameObject go = GameObject.Find("CustomisationCentral");
        if (!go)
        {
            return false;
        }

        FrontendRewardMediator mediatorInst = FrontendRewardMediator.GetFromCustomisationCentral();
        FrontendReportCard reportCard = mediatorInst.GetReportCard();

        // All three coordinates must match the last report card and its result must be Success, so
        // a failed attempt at the same level never passes.
        return reportCard.district == district && reportCard.tower == tower && reportCard.floor == floor && reportCard.result == FrontendReportCard.Result.Success;
    }
}
