using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PUZZ-6339
/// Condition used to check if you can afford at least 1 clothing.
/// </summary>
public class IGM_CanAffordVest : IGMConditionEvent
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
        // The gear catalogue comes from the customisation scene object, so without it the
        // condition is false.
        GameObject go = GameObject.Find("CustomisationCentral");
        if (!go)
        {
            return false;
        }

        CustomisationMgr mgrInst = CustomisationMgr.GetFromCustomisationCentral();
        CustomisationPlayer playerDataInst = CustomisationPlayer.GetPersistentInstance();
        int playerCoins = playerDataInst.GetCurrentCoins();
        int playerGold = playerDataInst.GetCurrentGold();
        int coinPrice = -1;
        int goldPrice = -1;

        List<CustomisationMgr.GearItem> clothingItems = mgrInst.GetAllGearOfType(CustomisationPlayer.GearType.Clothing);
        foreach (CustomisationMgr.GearItem itemInfo in clothingItems)
        {
            // Owned clothing is skipped so only purchasable items count.
            if (!playerDataInst.IsGearOwned(itemInfo.uniqueTag, CustomisationPlayer.GearType.Clothing))
            {
                // Discounts are applied per currency; a price of -1 is never accepted below.
                coinPrice = IGMUtils.GetDiscountedPrice(itemInfo.coinPrice, coinsDiscount);
                goldPrice = IGMUtils.GetDiscountedPrice(itemInfo.goldPrice, goldDiscount);
                // Returns on the first unowned item affordable in either enabled currency; coins
                // are tried before gold.
                if (searchByCoins && coinPrice != -1 && coinPrice <= playerCoins)
                {
                    return true;
                }
                else if (searchByGold && goldPrice != -1 && goldPrice <= playerGold)
                {
                    return true;
                }
            }
        }

        // Also reached when all clothing is owned or the catalogue is empty.
        return false;
    }
}
