/*
 * Looks only at the weapon type whose tag equals weaponCategory and finds the first unowned level
 * the player's star total unlocks, then optionally discounts it and prompts it. The base weapon is
 * level 0 and its upgrades are levels 1, 2 and so on. A level counts only if it has a coin or gold
 * price other than -1. Returns false when nothing qualifies or the CustomisationCentral object is
 * missing.
 */
using System;
using UnityEngine;

public class IGM_PromptLowestWeaponInCategory : IGMActionEvent
{
	public String weaponCategory;
	public float coinsDiscount;
	public float goldDiscount;
	
	public override bool Execute ()
	{
		GameObject customisationCentralObj = GameObject.Find("CustomisationCentral");
		if (!customisationCentralObj)
		{
			return false;
		}
		
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		CustomisationPlayer playerData = CustomisationPlayer.GetPersistentInstance();
		FrontendWeaponsMediator weaponsMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
		
		int numStars = LevelProgressionData.Instance.GetTotalStarCount();
		string lowestCostWeapon = string.Empty;
		// The value -1, together with the empty tag, means no candidate was found.
		int lowestUpgradeLevel = -1;
		
		foreach (CustomisationMgr.WeaponType weaponToComplete in customisationMgr.allWeaponTypes)
		{
			if (weaponToComplete.uniqueTag != weaponCategory)
			{
				continue;
			}
			
			int upgradeLevel = 0;
			
			if (weaponToComplete.starPrice <= numStars)
			{
				if (weaponToComplete.coinPrice != -1)
				{
					if (!playerData.IsWeaponUpgradeOwned(weaponToComplete.uniqueTag, 0))
					{
						lowestCostWeapon = weaponToComplete.uniqueTag;
						lowestUpgradeLevel = 0;
						// This break leaves the loop over all weapon types, so the upgrades are
						// not scanned.
						break;
					}
				}
				else if (weaponToComplete.goldPrice != -1)
				{
					if (!playerData.IsWeaponUpgradeOwned(weaponToComplete.uniqueTag, 0))
					{
						lowestCostWeapon = weaponToComplete.uniqueTag;
						lowestUpgradeLevel = 0;
						break;
					}
				}
			}
			
			// This loop runs when the base level is owned, has no price in either currency, or is
			// locked by stars. For example, with the base and upgrade 1 owned and upgrade 2
			// unlocked but unowned, the result is level 2.
			foreach (CustomisationMgr.WeaponUpgrade weaponUpgrade in weaponToComplete.upgrades)
			{
				upgradeLevel++;
				
				if (weaponUpgrade.starPrice <= numStars)
				{
					if (weaponUpgrade.coinPrice != -1)
					{
						if (!playerData.IsWeaponUpgradeOwned(weaponToComplete.uniqueTag, upgradeLevel))
						{
							lowestCostWeapon = weaponToComplete.uniqueTag;
							lowestUpgradeLevel = upgradeLevel;
							// This break leaves only the upgrade loop; the outer loop goes on to
							// later weapon types.
							break;
						}
					}
					else if (weaponUpgrade.goldPrice != -1)
					{
						if (!playerData.IsWeaponUpgradeOwned(weaponToComplete.uniqueTag, upgradeLevel))
						{
							lowestCostWeapon = weaponToComplete.uniqueTag;
							lowestUpgradeLevel = upgradeLevel;
							break;
						}
					}
				}
			}
		}
		
		if (lowestCostWeapon != string.Empty && lowestUpgradeLevel != -1)
		{
			// The discount is applied only when both the coin and gold discounts are non-zero.
			if (coinsDiscount != 0 && goldDiscount != 0)
			{
				weaponsMediator.ApplyDiscount(lowestCostWeapon, lowestUpgradeLevel, coinsDiscount, goldDiscount);
			}
			
			weaponsMediator.PromptItem(lowestCostWeapon, lowestUpgradeLevel, false);
			return true;
		}
		
		return false;
	}
}
