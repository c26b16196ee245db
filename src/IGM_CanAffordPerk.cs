using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PUZZ-2309
/// Condition used to check if you can afford any perk.
/// </summary>
public class IGM_CanAffordPerk : IGMConditionEvent
{
    /// <summary>
    /// Holds the discount to factor.
    /// </summary>
    public float coinsDiscount = 0.0f;

    /// <summary>
    /// Holds the discount to factor.
    /// </summary>
    public float goldDiscount = 0.0f;

    /// <summary>
    /// Holds the flag to search only permanent perks.
    /// </summary>
    public bool permanentPerksOnly = false;

    /// <summary>
    /// Holds the flag to search by coins.
    /// </summary>
    public bool searchByCoins = true;

    /// <summary>
    /// Holds the flag to search by gold.
    /// </summary>
    public bool searchByGold = true;

    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    public override bool Evaluate(GameObject owner)
    {
        // The managers below are fetched from the customisation scene object, so the check is
        // false when it is absent.
        GameObject go = GameObject.Find("CustomisationCentral");
        if (!go)
        {
            return false;
        }

        CustomisationPlayer playerDataInst = CustomisationPlayer.GetPersistentInstance();
        CustomisationMgr mgrInst = CustomisationMgr.GetFromCustomisationCentral();
        FrontendConsumablesMediator consumablesMediator = FrontendConsumablesMediator.GetFromCustomisationCentral();

        List<CustomisationMgr.ConsumableGroup> allPermanentConsumables = mgrInst.FindAllPermanentConsumables();
        int playerCoins = playerDataInst.GetCurrentCoins();
        int playerGold = playerDataInst.GetCurrentGold();
        // Stays empty until some perk passes the affordability tests; the method's answer rests
        // only on whether it was set.
        string itemBought = string.Empty;
        // Start at -1 so the first affordable item, even one priced 0, counts as more expensive.
        int highestCoinCost = -1;
        int highestGoldCost = -1;
        int coinPrice = -1;
        int goldPrice = -1;

        //find the most expensive item that the player can afford
        foreach (CustomisationMgr.ConsumableGroup group in allPermanentConsumables)
        {
            foreach (CustomisationMgr.ConsumableType itemInfo in group.consumables)
            {
                // With permanentPerksOnly set, any item with a floor, minute or wave lifetime is
                // skipped; only items whose three lifetimes are all 0 remain.
                if (permanentPerksOnly && (itemInfo.lifetimeFloors != 0 || itemInfo.lifetimeMinutes != 0 || itemInfo.lifetimeWaves != 0))
                {
                    continue;
                }

                // Stamina items are never counted as perks, even when they can be bought.
                if (playerDataInst.CanItemBeBought(group.effect, itemInfo) && group.effect != CustomisationMgr.ConsumedEffect.Stamina)
                {
                    // Discounts apply separately per currency; a -1 price is never treated as
                    // affordable below.
                    coinPrice = IGMUtils.GetDiscountedPrice(itemInfo.coinPrice, coinsDiscount);
                    goldPrice = IGMUtils.GetDiscountedPrice(itemInfo.goldPrice, goldDiscount);
                    // The coin test is tried first; gold is only tried when the coin test fails,
                    // so an item affordable by both is recorded by its coin price.
                    if (searchByCoins && coinPrice != -1 && coinPrice <= playerCoins && coinPrice > highestCoinCost)
                    {
                        // Both highest costs are updated together, so later items must beat this
                        // item's price in whichever currency they are tested.
                        itemBought = itemInfo.uniqueTag;
                        highestCoinCost = coinPrice;
                        highestGoldCost = goldPrice;
                    }
                    else if (searchByGold && goldPrice != -1 && goldPrice <= playerGold && goldPrice > highestGoldCost)
                    {
                        itemBought = itemInfo.uniqueTag;
                        highestCoinCost = coinPrice;
                        highestGoldCost = goldPrice;
                    }
                }
            }
        }

        //we bought at least one perk
        if (itemBought != string.Empty)
        {
            return true;
        }


        return false;
    }
}
