/*
 * Prompts one configured weapon at weaponLevel. It first looks for a matching discount in the
 * player's discount table and otherwise falls back to a default discount. When a table entry
 * matches or the default applies, the discount fields are overwritten in place, so later
 * executions read the new values.
 */
using UnityEngine;
using System;
using System.Collections;


public class IGM_PromptWeapon : IGMActionEvent
{
	public string weaponUniqueID;
	public int weaponLevel;
	public float coinsDiscount;
	public float goldDiscount;
	
	public override bool Execute()
	{
		GameObject co = GameObject.Find("CustomisationCentral");
		
		if (co == null)
			return false;
		
		// Keeps the configured coin discount before the fields can change; its sign decides the
		// fallback below.
		float _coinsDiscount = coinsDiscount;
		
		CustomisationPlayer player = 
            CustomisationPlayer.GetPersistentInstance();
		FrontendWeaponsMediator frontendMediator = 
            FrontendWeaponsMediator.GetFromCustomisationCentral();

		bool hasDiscount = false;
		string swriveID = frontendMediator.GetWeaponSwriveIDbyUniquetag(weaponUniqueID, weaponLevel);

		foreach (System.Collections.DictionaryEntry skuDisHashPair in player.UnityDiscountHasTable)
		{
			// Matching is by substring, and the first table key found inside swriveID wins. E.g. a
			// stored value of 0.8 sets both discounts to 0.2.
			if (swriveID.Contains(skuDisHashPair.Key.ToString()))
			{
				hasDiscount = true;
				coinsDiscount = goldDiscount = 1f - float.Parse(skuDisHashPair.Value.ToString());
				break;
			}
		}

		if (hasDiscount == false)
		{
			// Any non-negative configured coin discount, zero included, is replaced by 0.25 for
			// both currencies.
			if (_coinsDiscount >= 0)
			{
				coinsDiscount = goldDiscount = 0.25f;
			}
			else
			{
				// Nothing is written to the fields, so a later call still reads the configured values.
				frontendMediator.PromptItem(weaponUniqueID, weaponLevel, false);
				return true;
			}
		}

		// Here either non-zero fraction is enough to apply the discount.
		if (coinsDiscount != 0 || goldDiscount != 0)
		{
			frontendMediator.ApplyDiscount(weaponUniqueID, weaponLevel, coinsDiscount, goldDiscount);
		}
		
		frontendMediator.PromptItem(weaponUniqueID, weaponLevel, false);

		return true;
	}
}
