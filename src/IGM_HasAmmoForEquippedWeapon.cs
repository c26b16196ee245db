using UnityEngine;

/// <summary>
/// PUZZ-24076
/// Condition used to fire an IGM node if the player has enough ammo for the equipped weapon.
/// </summary>
public class IGM_HasAmmoForEquippedWeapon : IGMConditionEvent
{
    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    public override bool Evaluate(GameObject owner)
    {
        CustomisationPlayer playerDataInst = CustomisationPlayer.GetPersistentInstance();

        // The equipped weapon's ammo state is read straight from the player data.
        return playerDataInst.HasEquippedWeaponAmmo();
    }
}
