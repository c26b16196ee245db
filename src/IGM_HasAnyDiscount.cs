/*
 * Reports whether any shop area offers a discount. It checks the player's perk discount container
 * first, then the weapon, attachment, gear, dojo and consumables mediators in turn, and stops at
 * the first one that has a discount.
 */
using UnityEngine;

/// <summary>
/// PUZZ-2309
/// Condition used to check if there are any discounts available.
/// </summary>
public class IGM_HasAnyDiscount : IGMConditionEvent
{
    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    public override bool Evaluate(GameObject owner)
    {
        CustomisationPlayer playerDataInst = CustomisationPlayer.GetPersistentInstance();
        FrontendPerkDiscountContainer discountContainer = playerDataInst.GetPerkDiscountContainer();

        if (discountContainer != null)
        {
            if (discountContainer.HasDiscounts())
            {
                return true;
            }
        }

        // The perk check runs before this lookup, so a perk discount still counts without
        // CustomisationCentral, while every later check needs it.
        GameObject go = GameObject.Find("CustomisationCentral");
        if (!go)
        {
            return false;
        }

        FrontendWeaponsMediator weaponMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
        if (weaponMediator.HasDiscounts())
        {
            return true;
        }

        if (weaponMediator.HasAttachmentDiscounts())
        {
            return true;
        }

        FrontendGearMediator gearMediator = FrontendGearMediator.GetFromCustomisationCentral();
        if (gearMediator.HasDiscounts())
        {
            return true;
        }

        FrontendDojoMediator dojoMediator = FrontendDojoMediator.GetFromCustomisationCentral();
        if (dojoMediator.HasDiscounts())
        {
            return true;
        }

        FrontendConsumablesMediator consumableMediator = FrontendConsumablesMediator.GetFromCustomisationCentral();
        if (consumableMediator.HasDiscounts())
        {
            return true;
        }

        return false;
    }
}
