/*
 * Prompts the priciest unowned config of the weapon type whose tag equals weaponCategory, without
 * comparing prices with the player's balances but still requiring enough stars. The base weapon is
 * config 0 and upgrades are numbered from 1 by list position. The pick is optionally discounted
 * and prompted under weaponCategory, and true is returned only when a config was found.
 */
using UnityEngine;


public class IGM_PromptMostExpensiveWeaponInCategoryDisregardMoney : IGMActionEvent
{
	public string weaponCategory;
	public float coinsDiscount;
	public float goldDiscount;
	
	public override bool Execute()
	{
		GameObject co = GameObject.Find("CustomisationCentral");
		
		if (co == null)
			return false;
		
		CustomisationMgr customMgr = CustomisationMgr.GetFromCustomisationCentral();
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		FrontendWeaponsMediator frontendMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
		
		int currentStarCount = SingletonBehaviour<LevelProgressionData>.Instance.GetTotalStarCount();
		
		// Not reset inside the loop; numbering starts at 1 with the first matching type's first
		// upgrade.
		int currentConfigLevel = 0;
		int tempConfigLevel = -1;
		int highestCoinPrice = -1;
		int highestGoldPrice = -1;
		
		foreach (CustomisationMgr.WeaponType type in customMgr.allWeaponTypes)
		{
			// Types with any other tag are skipped before any price or ownership check.
			if (type.uniqueTag != weaponCategory)
			{
				continue;
			}
			
			if (type.starPrice <= currentStarCount)
			{
				// First check to see if this tag is more expensive (if not, check gold)
				if (type.coinPrice > highestCoinPrice)
				{
					// There is no -1 guard here, but a -1 price cannot win against the starting
					// highs of -1, because the comparison is strict.
					if (!player.IsWeaponUpgradeOwned(type.uniqueTag, 0))
					{
						tempConfigLevel = 0;
						highestCoinPrice = type.coinPrice;
						highestGoldPrice = type.goldPrice;
					}
				}
				else if (type.goldPrice > highestGoldPrice)
				{
					if (!player.IsWeaponUpgradeOwned(type.uniqueTag, 0))
					{
						tempConfigLevel = 0;
						highestCoinPrice = type.coinPrice;
						highestGoldPrice = type.goldPrice;
					}
				}
			}
			
			foreach (var configLevel in type.upgrades)
			{
				// Upgrade numbering follows list position, so the second entry is config level 2.
				currentConfigLevel++;
				
				if (configLevel.starPrice <= currentStarCount)
				{
					// First check to see if this tag is more expensive (if not, check gold)
					if (configLevel.coinPrice > highestCoinPrice)
					{
						if (!player.IsWeaponUpgradeOwned(type.uniqueTag, currentConfigLevel))
						{
							tempConfigLevel = currentConfigLevel;
							highestCoinPrice = configLevel.coinPrice;
							highestGoldPrice = configLevel.goldPrice;
						}
					}
					
					// This is not an else, so a higher gold price can select an upgrade whose coin
					// test failed.
					if (configLevel.goldPrice > highestGoldPrice)
					{
						if (!player.IsWeaponUpgradeOwned(type.uniqueTag, currentConfigLevel))
						{
							tempConfigLevel = currentConfigLevel;
							highestCoinPrice = configLevel.coinPrice;
							highestGoldPrice = configLevel.goldPrice;
						}
					}
				}
			}
		}
		
		// Tell the frontend to show the weapon selection and display the info
		if (tempConfigLevel != -1)
		{
			// The discount is applied only when both fractions are non-zero.
			if(coinsDiscount != 0 && goldDiscount != 0)
			{
				frontendMediator.ApplyDiscount(weaponCategory, tempConfigLevel, coinsDiscount, goldDiscount);
			}
			
			frontendMediator.PromptItem(weaponCategory, tempConfigLevel, false);
			return true;
		}
		
		return false;
	}
}
