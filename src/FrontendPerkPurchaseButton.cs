/*
 * Credits a perk purchase to the player. When the group's effect is EquippedWeaponAmmo, it adds
 * ammo for the equipped weapon; otherwise it adds a generic bought consumable.
 */
using UnityEngine;

public abstract class FrontendPerkPurchaseButton : FrontendBasePerkPurchaseButton
{
    protected override void ApplyPurchase (CustomisationMgr.ConsumableType consumableType, ref bool success)
    {
        if (GetGroup().effect == CustomisationPlayer.UpgradeBoughtEffect.EquippedWeaponAmmo) {
            var equipAmmo = player.GetEquippedWeaponAmmo();
            var equipWepMaxClip = player.GetEquippedWeaponStats().maxClip;
            success = player.AcceptWeaponAmmo(consumableType.weaponName, player.GetEquippedWeaponLevel(), 1, equipWepMaxClip);
            // The result goes back through the ref flag. The ammo sound is scheduled by method
            // name after purchaseSoundDelay seconds, even when success is false.
            Invoke("PlayPurchaseAmmoSound", purchaseSoundDelay);

        } else {
            success = player.AcceptBoughtConsumable(GetGroup().effect, consumableType);
        }
    }
}
