using UnityEngine;

/// <summary>
/// PUZZ-7588
/// Condition used to check if player has never had their highest endless rank reach a specific value.
/// </summary>
public class IGM_HasNeverBeenEndlessRank : IGMConditionEvent
{
    /// <summary>
    /// Holds the number of the endless rank.
    /// </summary>
    public int rankRequirement;

    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    public override bool Evaluate(GameObject owner)
    {
        CustomisationPlayer playerDataInst = CustomisationPlayer.GetPersistentInstance();

        // True while the stored highest endless rank is strictly below the requirement, so
        // reaching it exactly makes this false.
        return rankRequirement > playerDataInst.HighestEndlessRank;
    }
}
