using UnityEngine;

/// <summary>
/// PUZZ-19525
/// Condition used to check if all weapons in a specific category has been bought.
/// </summary>
public class IGM_HasAllWeaponsInCategory : IGMConditionEvent
{
    /// <summary>
    /// Holds the weapon category to search for.
    /// </summary>
    public string weaponCategory;

    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    public override bool Evaluate(GameObject owner)
    {
        // The weapon catalogue comes from the customisation scene object, so without it the
        // condition is false.
        GameObject go = GameObject.Find("CustomisationCentral");
        if (!go)
        {
            return false;
        }

        CustomisationMgr mgrInst = CustomisationMgr.GetFromCustomisationCentral();
        CustomisationPlayer playerDataInst = CustomisationPlayer.GetPersistentInstance();
        CustomisationMgr.WeaponType weaponInfo;
        int found = 0;
        int maxToFind;

        // The lookup's return value is not checked; the found type is used as is.
        mgrInst.FindWeaponType(weaponCategory, out weaponInfo);

        // The base weapon at index 0 plus one index per upgrade; e.g. 3 upgrades means indices 0
        // to 3 must all be owned.
        maxToFind = weaponInfo.upgrades.Count + 1;
        for (int i = 0; i < maxToFind; ++i)
        {
            if (playerDataInst.IsWeaponUpgradeOwned(weaponInfo.uniqueTag, i))
            {
                found++;
            }
        }


        // True only when every index is owned.
        return found == maxToFind;
    }
}
