using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PUZZ-2309
/// Condition used to check if the player can afford ammo.
/// </summary>
public class IGM_CanAffordAmmo : IGMConditionEvent
{
    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    public override bool Evaluate(GameObject owner)
    {
        // The ammo catalogue comes from the customisation scene object, so without it the
        // condition is false.
        GameObject go = GameObject.Find("CustomisationCentral");
        if (!go)
        {
            return false;
        }

        CustomisationPlayer playerDataInst = CustomisationPlayer.GetPersistentInstance();
        CustomisationMgr mgrInst = CustomisationMgr.GetFromCustomisationCentral();

        string weaponUniqueTag = playerDataInst.GetEquippedWeaponTag();
        // Ammo entries are matched on the upper-cased weapon tag.
        string weaponTag = weaponUniqueTag.ToUpper();
        int weaponLevel = playerDataInst.GetEquippedWeaponLevel();
        List<CustomisationMgr.AmmoItem> allAmmoItems = mgrInst.allAmmoItems;
        int playerCoins = playerDataInst.GetCurrentCoins();

        CustomisationMgr.WeaponType typeInfo = playerDataInst.GetEquippedWeaponResource();

        // The equipped level is turned into the upgrade's own level number before matching ammo;
        // e.g. equipped level 2 reads upgrades[1].level.
        if (weaponLevel > 0)
        {
            //equipped weapon config level is not 0-based
            int i = weaponLevel - 1;
            // An out-of-range level is left as it is, and ammo is then matched on that raw number.
            if (i < typeInfo.upgrades.Count)
            {
                weaponLevel = typeInfo.upgrades[i].level;
            }
        }
        else
        {
            //base weapons don't have a level, they are 0. but ammo starts at 1.
            weaponLevel = 1;
        }

        foreach(CustomisationMgr.AmmoItem info in allAmmoItems)
        {
            // Only the first ammo entry for this weapon and level is used; only its coin price is
            // checked, not gold.
            if (info.weaponName == weaponTag && info.level == weaponLevel)
            {
                Debug.Log("Ammo price: " + info.coinPrice);
                return (info.coinPrice <= playerCoins);
            }
        }

        // No matching ammo entry counts as unaffordable.
        return false;
    }
}
