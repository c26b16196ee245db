using UnityEngine;

/// <summary>
/// PUZZ-2309
/// Condition used to check if the player has any vest charges remaining.
/// </summary>
public class IGM_HasVestChargesRemaining : IGMConditionEvent
{
    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    public override bool Evaluate(GameObject owner)
    {
        CustomisationPlayer playerDataInst = CustomisationPlayer.GetPersistentInstance();

        // Reads the durability of the equipped vest only; any value above 0 passes.
        return playerDataInst.GetEquippedVestDurability() > 0;
    }
}
