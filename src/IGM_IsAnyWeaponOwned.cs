using UnityEngine;

/// <summary>
/// PUZZ-24076
/// Condition used to check if the player has a weapon equipped.
/// </summary>
public class IGM_IsAnyWeaponOwned : IGMConditionEvent
{
    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    public override bool Evaluate(GameObject owner)
    {
        CustomisationPlayer playerDataInst = CustomisationPlayer.GetPersistentInstance();


        // Despite the class name, this reports whether a weapon is equipped, not whether one is
        // owned.
        return (playerDataInst.HasEquippedWeapon());
    }
}
