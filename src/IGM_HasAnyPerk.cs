using UnityEngine;

/// <summary>
/// PUZZ-2309
/// Condition used to check if a player owns at least 1 perk.
/// </summary>
public class IGM_HasAnyPerk : IGMConditionEvent
{
    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    public override bool Evaluate(GameObject owner)
    {
        CustomisationPlayer playerDataInst = CustomisationPlayer.GetPersistentInstance();

        // True when the player holds at least one permanent buff.
        return (playerDataInst.GetPermanentBuffs().Count > 0);
    }
}
