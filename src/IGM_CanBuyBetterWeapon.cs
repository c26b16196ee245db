/*
 * Decides whether the player can buy a weapon or upgrade that is not yet owned and costs more than
 * the equipped one. Evaluate prices the equipped weapon through GetPrices, then walks every weapon
 * type, treating the base weapon as level 0 and each upgrade as level 1, 2 and so on. A candidate
 * counts when the total star count unlocks it, its discounted price fits the player's balance, and
 * that price beats both the equipped price and the best found so far. The condition holds once any
 * candidate is recorded.
 */
using UnityEngine;

/// <summary>
/// PUZZ-2309
/// Condition used to check if the player can afford a weapon more expensive than the equipped one.
/// </summary>
public class IGM_CanBuyBetterWeapon : IGMConditionEvent
{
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
        string currentWeapon = playerDataInst.GetEquippedWeaponTag();
        int currentWeaponConfig = playerDataInst.GetEquippedWeaponConfigLevel();
        // These stay 0 when nothing is equipped, so any affordable priced weapon counts as better.
        int currentWeaponCoinCost = 0;
        int currentWeaponGoldCost = 0;

        if (currentWeapon != string.Empty)
        {
            CustomisationMgr.WeaponType weaponType;

            mgrInst.FindWeaponType(currentWeapon, out weaponType);
            // The equipped weapon is compared at its raw price, while the candidates below are
            // compared after the discount fields are applied.
            GetPrices(weaponType, currentWeaponConfig,
                        out currentWeaponCoinCost,
                        out currentWeaponGoldCost);
        }

        //find the best weapon the player can afford
        string bestType = string.Empty;
        int bestLevel = -1;
        int bestCoinCost = -1;
        int bestGoldCost = -1;
        int coinPrice = -1;
        int goldPrice = -1;
        foreach (CustomisationMgr.WeaponType type in mgrInst.allWeaponTypes)
        {
            // The level counter restarts for each type, so upgrade n of a type is checked for
            // ownership as level n.
            int i = 0;

            //is the base weapon unlocked with stars?
            if (type.starPrice <= currentTotalStars)
            {
                coinPrice = IGMUtils.GetDiscountedPrice(type.coinPrice, coinsDiscount);
                goldPrice = IGMUtils.GetDiscountedPrice(type.goldPrice, goldDiscount);
                // For the base weapon, gold is only tried when the coin test fails. For example,
                // with 500 coins, an equipped price of 200 and no best yet, an unowned 300-coin
                // base weapon becomes the best; a later 600-coin one is skipped.
                if (coinPrice != -1 && coinPrice > currentWeaponCoinCost && coinPrice > bestCoinCost && coinPrice <= playerCoins)
                {
                    if (!playerDataInst.IsWeaponUpgradeOwned(type.uniqueTag, 0))
                    {
                        bestType = type.uniqueTag;
                        bestLevel = 0;
                        bestCoinCost = coinPrice;
                        bestGoldCost = goldPrice;
                    }
                }
                else if (goldPrice != -1 && goldPrice > currentWeaponGoldCost && goldPrice > bestGoldCost && goldPrice <= playerGold)
                {
                    if (!playerDataInst.IsWeaponUpgradeOwned(type.uniqueTag, 0))
                    {
                        bestType = type.uniqueTag;
                        bestLevel = 0;
                        bestCoinCost = coinPrice;
                        bestGoldCost = goldPrice;
                    }
                }
            }


            //find the most expensive upgrade the player can afford
            foreach (CustomisationMgr.WeaponUpgrade upgrade in type.upgrades)
            {
                i++; //first level is 1, 0 is the base thing
                if (upgrade.starPrice <= currentTotalStars)
                {
                    coinPrice = IGMUtils.GetDiscountedPrice(upgrade.coinPrice, coinsDiscount);
                    goldPrice = IGMUtils.GetDiscountedPrice(upgrade.goldPrice, goldDiscount);
                    // Each upgrade runs both the coin and the gold test, so a gold match can
                    // overwrite a coin match, and either one sets both thresholds.
                    if (coinPrice != -1 && coinPrice > currentWeaponCoinCost && coinPrice > bestCoinCost && coinPrice <= playerCoins && !playerDataInst.IsWeaponUpgradeOwned(type.uniqueTag, i))
                    {
                        bestType = type.uniqueTag;
                        bestLevel = i;
                        bestCoinCost = coinPrice;
                        bestGoldCost = goldPrice;
                    }

                    if (goldPrice != -1 && goldPrice > currentWeaponGoldCost && goldPrice > bestGoldCost && goldPrice <= playerGold && !playerDataInst.IsWeaponUpgradeOwned(type.uniqueTag, i))
                    {
                        bestType = type.uniqueTag;
                        bestLevel = i;
                        bestCoinCost = coinPrice;
                        bestGoldCost = goldPrice;
                    }
                }
            }
        }
        

        //we still have valid weapons to buy in our main set
        if (bestType != string.Empty && bestLevel != -1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Gives raw prices for level 0 (base weapon) or for the upgrade whose level equals
    /// weaponLevel, the last match winning; both stay -1 when none matches.
    /// </summary>
    private void GetPrices(CustomisationMgr.WeaponType type, int weaponLevel, out int coinPrice, out int goldPrice)
    {
        coinPrice = -1;
        goldPrice = -1;
        if (weaponLevel == 0)
        {
            coinPrice = type.coinPrice;
            goldPrice = type.goldPrice;
        }
        else
        {
            foreach (CustomisationMgr.WeaponUpgrade info in type.upgrades)
            {
                if (info.level == weaponLevel)
                {
                    coinPrice = info.coinPrice;
                    goldPrice = info.goldPrice;
                }
            }
        }
    }
}
