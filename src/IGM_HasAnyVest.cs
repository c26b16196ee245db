using UnityEngine;

/// <summary>
/// PUZZ-2309
/// Condition used to determine if the player has purchased a clothing item.
/// </summary>
public class IGM_HasAnyVest : IGMConditionEvent
{
    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    public override bool Evaluate(GameObject owner)
    {
        CustomisationPlayer playerDataInst = CustomisationPlayer.GetPersistentInstance();
        // The count must exceed 1, so a player owning exactly one clothing item does not pass.
        return (playerDataInst.GetNumOwnedClothes() > 1);
    }
}
