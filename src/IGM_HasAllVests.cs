/*
 * Holds when the player owns every clothing item the manager lists, and fails when the
 * CustomisationCentral object is missing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PUZZ-6339
/// Condition used to check if you own all clothing items
/// </summary>
public class IGM_HasAllVests : IGMConditionEvent
{
    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    public override bool Evaluate(GameObject owner)
    {
        GameObject go = GameObject.Find("CustomisationCentral");
        if (!go)
        {
            return false;
        }

        CustomisationPlayer playerDataInst = CustomisationPlayer.GetPersistentInstance();
        CustomisationMgr mgrInst = CustomisationMgr.GetFromCustomisationCentral();

        List<CustomisationMgr.GearItem> clothingGear = mgrInst.GetAllGearOfType(CustomisationPlayer.GearType.Clothing);
        foreach (CustomisationMgr.GearItem itemInfo in clothingGear)
        {
            // The first unowned item ends the search; with no clothing listed the loop never runs
            // and the result is true.
            if (!playerDataInst.IsGearOwned(itemInfo.uniqueTag, CustomisationPlayer.GearType.Clothing))
            {
                return false;
            }
        }

        return true;
    }
}
