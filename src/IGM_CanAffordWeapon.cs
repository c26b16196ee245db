using UnityEngine;

/// <summary>
/// PUZZ-19525
/// Condition used to check if a player has enough coins or gold to afford an item.
/// </summary>
public class IGM_CanAffordWeapon : IGMConditionEvent
{
    /// <summary>
    /// Holds the unique weapon tag.
    /// </summary>
    public string weaponUniqueTag;

    /// <summary>
    /// Holds the level of the weapon.
    /// </summary>
    public int weaponLevel;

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

        CustomisationPlayer playerDataInst = CustomisationPlayer.GetPersistentInstance();
        CustomisationMgr mgrInst = CustomisationMgr.GetFromCustomisationCentral();
        CustomisationMgr.WeaponType foundWeaponType;
        int coinPrice = -1;
        int goldPrice = -1;

        // The lookup's return value is not checked; the found type is used as is.
        mgrInst.FindWeaponType(weaponUniqueTag, out foundWeaponType);

        // Level 0 reads the base weapon's prices.
        if (weaponLevel == 0)
        {
            coinPrice = IGMUtils.GetDiscountedPrice(foundWeaponType.coinPrice, coinsDiscount);
            goldPrice = IGMUtils.GetDiscountedPrice(foundWeaponType.goldPrice, goldDiscount);
        }
        else
        {
            foreach (CustomisationMgr.WeaponUpgrade info in foundWeaponType.upgrades)
            {
                // An upgrade matches when its level is one above the requested level; e.g.
                // weaponLevel 1 uses the upgrade with level 2.
                if (info.level - 1 == weaponLevel) // upgrade levels are not 0 based
                {
                    coinPrice = IGMUtils.GetDiscountedPrice(info.coinPrice, coinsDiscount);
                    goldPrice = IGMUtils.GetDiscountedPrice(info.goldPrice, goldDiscount);
                }
            }
        }

        // Either balance covering its price is enough. When no upgrade matches, both prices stay
        // -1 and this returns false.
        return ((coinPrice >= 0 && coinPrice <= playerDataInst.GetCurrentCoins()) || (goldPrice >= 0 && goldPrice <= playerDataInst.GetCurrentGold()));
    }
}
