/*
 * Holds when the player owns every tattoo the manager lists, and fails when the
 * CustomisationCentral object is missing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PUZZ-6339
/// Condition used to check if you own all tattoos.
/// </summary>
public class IGM_HasAllTattoos : IGMConditionEvent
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

        List<CustomisationMgr.GearItem> tattoos = mgrInst.GetAllGearOfType(CustomisationPlayer.GearType.Tattoos);

        foreach (CustomisationMgr.GearItem itemInfo in tattoos)
        {
            // The first unowned tattoo ends the search; with no tattoos listed the loop never runs
            // and the result is true.
            if (!playerDataInst.IsGearOwned(itemInfo.uniqueTag, CustomisationPlayer.GearType.Tattoos))
            {
                return false;
            }
        }

        return true;
    }
}
