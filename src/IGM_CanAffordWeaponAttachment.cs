using UnityEngine;

/// <summary>
/// PUZZ-19525
/// Condition used to check if a weapon attachments can be bought.
/// </summary>
public class IGM_CanAffordWeaponAttachment : IGMConditionEvent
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
        // The weapon catalogue comes from the customisation scene object, so without it the
        // condition is false.
        GameObject go = GameObject.Find("CustomisationCentral");
        if (!go)
        {
            return false;
        }

        CustomisationPlayer playerDataInst = CustomisationPlayer.GetPersistentInstance();
        CustomisationMgr mgrInst = CustomisationMgr.GetFromCustomisationCentral();
        string equippedWeapon = playerDataInst.GetEquippedWeaponTag();
        int weaponLevel = playerDataInst.GetEquippedWeaponConfigLevel();
        CustomisationMgr.WeaponType foundWeaponType;
        int playerCoinsBalance = playerDataInst.GetCurrentCoins();
        int playerGoldBalance = playerDataInst.GetCurrentGold();
        int itemCoinsPrice = -1;
        int itemGoldPrice = -1;
        bool canAfford = false;

        // The lookup's return value is not checked; the found type is used as is.
        mgrInst.FindWeaponType(equippedWeapon, out foundWeaponType);

        // Config level 1 reads the base weapon's attachments; any other level reads attachments
        // from the upgrade with that exact level.
        if (weaponLevel == 1) //temp weapons don't have attachments
        {
            foreach (CustomisationMgr.WeaponAttachment info in foundWeaponType.attachments)
            {
                // Ownership for base attachments is looked up with level 0, one below the config
                // level.
                if (!playerDataInst.IsWeaponAttachmentOwned(equippedWeapon, weaponLevel - 1, info.uniqueTag)) //the starter level is 0 based
                {
                    itemCoinsPrice = IGMUtils.GetDiscountedPrice(info.coinPrice, coinsDiscount);
                    itemGoldPrice = IGMUtils.GetDiscountedPrice(info.goldPrice, goldDiscount);

                    // A -1 price is never affordable; coins are tried before gold.
                    if (itemCoinsPrice != -1 && itemCoinsPrice <= playerCoinsBalance)
                    {
                        canAfford = true;
                    }
                    else if (itemGoldPrice != -1 && itemGoldPrice <= playerGoldBalance)
                    {
                        canAfford = true;
                    }
                }
            }
        }
        else
        {
            foreach (CustomisationMgr.WeaponUpgrade info in foundWeaponType.upgrades)
            {
                if (info.level != weaponLevel)
                {
                    continue; //not the same level
                }

                // Upgrade attachments that are already owned are skipped, as for the base weapon.
                foreach (CustomisationMgr.WeaponAttachment attachment in info.attachments)
                {
                    if (playerDataInst.IsWeaponAttachmentOwned(equippedWeapon, weaponLevel - 1, attachment.uniqueTag)) //the starter level is 0 based
                    {
                        continue;
                    }

                    itemCoinsPrice = IGMUtils.GetDiscountedPrice(attachment.coinPrice, coinsDiscount);
                    itemGoldPrice = IGMUtils.GetDiscountedPrice(attachment.goldPrice, goldDiscount);

                    if (itemCoinsPrice != -1 && itemCoinsPrice <= playerCoinsBalance)
                    {
                        canAfford = true;
                    }
                    else if (itemGoldPrice != -1 && itemGoldPrice <= playerGoldBalance)
                    {
                        canAfford = true;
                    }
                }
            }
        }

        // True if at least one attachment was affordable; the loops do not stop early.
        return canAfford;
    }
}
