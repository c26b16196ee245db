/*
 * Holds only when no permanent consumable outside the Stamina effect can still be bought, checking
 * each item of every group and stopping at the first buyable one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PUZZ-2309
/// Condition used to check if you own all perks.
/// </summary>
public class IGM_HasAllPermanentPerks : IGMConditionEvent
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

        List<CustomisationMgr.ConsumableGroup> allPermanentConsumables = mgrInst.FindAllPermanentConsumables();

        foreach (CustomisationMgr.ConsumableGroup group in allPermanentConsumables)
        {
            foreach (CustomisationMgr.ConsumableType itemInfo in group.consumables)
            {
                // A buyable Stamina item never makes the check fail, and an empty group list
                // leaves the result true.
                if (playerDataInst.CanItemBeBought(group.effect, itemInfo) && group.effect != CustomisationMgr.ConsumedEffect.Stamina)
                {
                    return false;
                }
            }
        }


        return true;
    }
}
