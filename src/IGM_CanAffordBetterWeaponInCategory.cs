using UnityEngine;

/// <summary>
/// PUZZ-19525
/// Condition used to check if 1 weapon in a specific category can be bought.
/// </summary>
public class IGM_CanAffordBetterWeaponInCategory : IGMConditionEvent
{
    /// <summary>
    /// Holds the weapon category.
    /// </summary>
    public string weaponCategory;

    /// <summary>
    /// Holds the coins discount to factor.
    /// </summary>
    public float coinsDiscount = 0.0f;
    
    /// <summary>
    /// Holds the gold discount to factor.
    /// </summary>
    public float goldDiscount = 0.0f;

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
        FrontendWeaponsMediator mediatorInst = FrontendWeaponsMediator.GetFromCustomisationCentral();
        int playerCoins = playerDataInst.GetCurrentCoins();
        int playerGold = playerDataInst.GetCurrentGold();
        int currentTotalStars = LevelProgressionData.Instance.GetTotalStarCount();

        //find the best weapon the player can afford from the current types
        int i = 0;
        int bestLevel = -1;
        int bestCoinCost = -1;
        int bestGoldCost = -1;
        int coinPrice = -1;
        int goldPrice = -1;

        foreach (CustomisationMgr.WeaponType type in mgrInst.allWeaponTypes)
        {
            // Only types whose tag equals the category are considered.
            if (type.uniqueTag != weaponCategory)
            {
                continue;
            }

            //is the base weapon unlocked with stars?
            if (type.starPrice <= currentTotalStars)
            {
                // The base weapon is level 0 and only counts when its star price is met and it is
                // not yet owned.
                coinPrice = IGMUtils.GetDiscountedPrice(type.coinPrice, coinsDiscount);
                goldPrice = IGMUtils.GetDiscountedPrice(type.goldPrice, goldDiscount);
                // Coins are tried first; gold is tested only when the coin branch fails its price
                // tests.
                if (coinPrice > bestCoinCost && coinPrice <= playerCoins)
                {
                    if (!playerDataInst.IsWeaponUpgradeOwned(type.uniqueTag, 0))
                    {
                        bestLevel = 0;
                        // Both best costs move together, so later items must beat this item's
                        // price in the currency being tested.
                        bestCoinCost = coinPrice;
                        bestGoldCost = goldPrice;
                    }
                }
                else if (goldPrice > bestGoldCost && goldPrice <= playerGold)
                {
                    if (!playerDataInst.IsWeaponUpgradeOwned(type.uniqueTag, 0))
                    {
                        bestLevel = 0;
                        bestCoinCost = coinPrice;
                        bestGoldCost = goldPrice;
                    }
                }
            }


            //find the most expensive upgrade the player can afford
            foreach (CustomisationMgr.WeaponUpgrade upgrade in type.upgrades)
            {
                // Upgrade indices start at 1 because 0 stands for the base weapon in ownership
                // lookups.
                i++; //first level is 1, 0 is the base thing
                if (upgrade.starPrice <= currentTotalStars)
                {
                    coinPrice = IGMUtils.GetDiscountedPrice(upgrade.coinPrice, coinsDiscount);
                    goldPrice = IGMUtils.GetDiscountedPrice(upgrade.goldPrice, goldDiscount);
                    // Coin and gold tests here are independent, so an upgrade can pass on either
                    // currency.
                    if (coinPrice > bestCoinCost && coinPrice <= playerCoins && !playerDataInst.IsWeaponUpgradeOwned(type.uniqueTag, i))
                    {
                        bestLevel = i;
                        bestCoinCost = coinPrice;
                        bestGoldCost = goldPrice;
                    }

                    if (goldPrice > bestGoldCost && goldPrice <= playerGold && !playerDataInst.IsWeaponUpgradeOwned(type.uniqueTag, i))
                    {
                        bestLevel = i;
                        bestCoinCost = coinPrice;
                        bestGoldCost = goldPrice;
                    }
                }
            }
        }

        //we still have valid weapons to buy in our main set
        if (bestLevel != -1)
        {
            return true;
        }


        return false;
    }
}
