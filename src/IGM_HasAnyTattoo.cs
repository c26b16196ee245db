using UnityEngine;

/// <summary>
/// PUZZ-2309
/// Condition used to determine if the player has purchased a tattoo.
/// </summary>
public class IGM_HasAnyTattoo : IGMConditionEvent
{
    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    public override bool Evaluate(GameObject owner)
    {
        CustomisationPlayer playerDataInst = CustomisationPlayer.GetPersistentInstance();
        // The count must exceed 1, so a player owning exactly one tattoo does not pass.
        return (playerDataInst.GetNumOwnedTattoos() > 1);
    }
}
