/*
 * Scans every weapon type for the priciest unowned base weapon or upgrade that the player can
 * afford and has enough stars for. The chosen item is then optionally discounted and prompted in
 * the weapons frontend. The base weapon is config level 0, and each upgrade takes the next number
 * in list order. Coin and gold prices share one pair of running highs, so a candidate can win on
 * either currency.
 */
using UnityEngine;


public class IGM_PromptMostExpensiveWeapon : IGMActionEvent
{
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
		
		int currentCoins = player.GetCurrentCoins();
		int currentGold = player.GetCurrentGold();
		// The star total comes from the LevelProgressionData singleton and gates both base weapons
		// and upgrades.
		int currentStarCount = SingletonBehaviour<LevelProgressionData>.Instance.GetTotalStarCount();
		
		string uniqueTag = string.Empty;
		// -1 means no pick yet; together with an empty tag it gates the prompt at the end.
		int tempConfigLevel = -1;
		int highestCoinPrice = -1;
		int highestGoldPrice = -1;
		int currentConfigLevel = 0;
		
		foreach (CustomisationMgr.WeaponType type in customMgr.allWeaponTypes)
		{
			// Reset for each type, so upgrade numbering restarts at 1 for every weapon.
			currentConfigLevel = 0;
			
			// For the base weapon, gold is tried only when the coin test fails. An affordable,
			// pricier base that is already owned is therefore skipped without a gold check.
			if (type.starPrice <= currentStarCount)
			{
				// First check to see if this tag is more expensive and we have the money to buy it (if not, check gold)
				if (type.coinPrice != -1 && type.coinPrice > highestCoinPrice && type.coinPrice <= currentCoins)
				{
					if (!player.IsWeaponUpgradeOwned(type.uniqueTag, 0))
					{
						uniqueTag = type.uniqueTag;
						tempConfigLevel = 0;
						highestCoinPrice = type.coinPrice;
						highestGoldPrice = type.goldPrice;
					}
				}
				else if (type.goldPrice != -1 && type.goldPrice > highestGoldPrice && type.goldPrice <= currentGold)
				{
					if (!player.IsWeaponUpgradeOwned(type.uniqueTag, 0))
					{
						uniqueTag = type.uniqueTag;
						tempConfigLevel = 0;
						highestCoinPrice = type.coinPrice;
						highestGoldPrice = type.goldPrice;
					}
				}
			}
			
			foreach (var configLevel in type.upgrades)
			{
				// Counts position in the upgrades list rather than the entry's level field, so the
				// third entry is config level 3 whatever its level says.
				currentConfigLevel++;
				
				if (configLevel.starPrice <= currentStarCount)
				{
					// First check to see if this tag is more expensive and we have the money to buy it (if not, check gold)
					if (configLevel.coinPrice != -1 && configLevel.coinPrice > highestCoinPrice && configLevel.coinPrice <= currentCoins)
					{
						if (!player.IsWeaponUpgradeOwned(type.uniqueTag, currentConfigLevel))
						{
							uniqueTag = type.uniqueTag;
							tempConfigLevel = currentConfigLevel;
							highestCoinPrice = configLevel.coinPrice;
							highestGoldPrice = configLevel.goldPrice;
						}
					}
					
					// Unlike the base case, this gold test is not an else. It runs even after a
					// coin pick on the same upgrade and can also pick an upgrade whose coin test
					// failed.
					if (configLevel.goldPrice != -1 && configLevel.goldPrice > highestGoldPrice && configLevel.goldPrice <= currentGold)
					{
						if (!player.IsWeaponUpgradeOwned(type.uniqueTag, currentConfigLevel))
						{
							uniqueTag = type.uniqueTag;
							tempConfigLevel = currentConfigLevel;
							highestCoinPrice = configLevel.coinPrice;
							highestGoldPrice = configLevel.goldPrice;
						}
					}
				}
			}
		}

		// Tell the frontend to show the weapon selection and display the info
		if (uniqueTag != string.Empty && tempConfigLevel != -1)
		{
			// The discount is applied only when both fractions are non-zero, with coins passed
			// before gold.
			if(coinsDiscount != 0 && goldDiscount != 0)
			{
				frontendMediator.ApplyDiscount(uniqueTag, tempConfigLevel, coinsDiscount, goldDiscount);
			}

			frontendMediator.PromptItem(uniqueTag, tempConfigLevel, false);
			
			return true;
		}

		return false;
	}

	private void GetPrices(CustomisationMgr.WeaponType type, int weaponLevel, out int coinPrice, out int goldPrice)
	{
		coinPrice = goldPrice = -1;

		if (weaponLevel == 0)
		{
			coinPrice = type.coinPrice;
            goldPrice = type.goldPrice;
		}
		else
		{
			// loop through the upgrades
			foreach (var configLevel in type.upgrades)
			{
                if (configLevel.level == weaponLevel)
                {
					coinPrice = configLevel.coinPrice;
					goldPrice = configLevel.goldPrice;
                }
			}
		}
	}
}
