/*
 * Builds a discount percent string for one weapon at one level. It reads the weapon's ID and scans
 * the player's UnityDiscountHasTable for a key that the ID contains. A match sets both discount
 * fields to 1 minus the stored value; with no match, a fallback rule applies. It returns null when
 * no CustomisationCentral object exists.
 */
using UnityEngine;
using System.Collections;

public class uIGM_GetDiscount : uIGM_Script
{
    public string weaponUniqueID;
    public int weaponLevel;
    public float coinsDiscount;
    public float goldDiscount;

    public string GetDiscountString()
    {
        GameObject goHelper = GameObject.Find("CustomisationCentral");
        if (!goHelper)
            return null;
        // The loop and the fallback overwrite the serialized fields, so the values from before are
        // kept here for the fallback test; later calls see the changed fields.
        float discount_Gold = goldDiscount;
        float discount_coins = coinsDiscount;

        CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
        FrontendWeaponsMediator weaponsMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();

        bool iffind = false;
        string currentSwirveid = weaponsMediator.GetWeaponSwriveIDbyUniquetag(weaponUniqueID, weaponLevel);

        foreach (System.Collections.DictionaryEntry aa in player.UnityDiscountHasTable)
        {
            try
            {
                if (currentSwirveid.Contains(aa.Key.ToString()))
                {
                    iffind = true;
                    // A stored value of "0.8" gives 1 - 0.8 = 0.2, shown as "20". A bad entry
                    // throws, is ignored by the empty catch, and the scan goes on.
                    goldDiscount = coinsDiscount = (float)(1m - decimal.Parse(aa.Value.ToString(), System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands));
                    break;
                }

            }
            catch
            { }
        }
        if (iffind == false)
        {
            // The fallback gives 0.25 ("25") unless the gold discount is negative and the coins
            // discount is not positive, in which case it returns "0".
            if (discount_Gold >= 0 || discount_coins > 0)
            {
                goldDiscount = coinsDiscount = 0.25f;
            }
            else
            {
                return "0";

            }


        }

        // The percentage is truncated, so 0.199 shows as "19"; through decimal, a float such as
        // 0.59f (0.58999997) still shows as "59".
        return "" + (int)((decimal)coinsDiscount * 100);

    }

    public override string EvulateGetString()
    {
        string temp = GetDiscountString();
        return temp;
    }

    public override void Evulate()
    {
        //No Evulate Methods
    }
}
