using UnityEngine;


/// <summary>
/// Scans every weapon type for the priciest unowned base weapon or upgrade the player has enough
/// stars for, without comparing prices with coins or gold. The chosen item is then optionally
/// discounted and prompted in the weapons frontend. The base weapon is config level 0, and upgrades
/// are numbered from 1 in list order. Both currencies feed a single pair of running highs.
/// </summary>
public class IGM_PromptMostExpensiveWeaponDisregardMoney : IGMActionEvent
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
		
		// The star total is the only purchase gate left in this variant.
		int currentStarCount = SingletonBehaviour<LevelProgressionData>.Instance.GetTotalStarCount();

		string uniqueTag = string.Empty;
		// -1 means no pick; with an empty tag it blocks the prompt and makes the result false.
		int tempConfigLevel = -1;
		int highestCoinPrice = -1;
		int highestGoldPrice = -1;
		int currentConfigLevel = 0;

		foreach (CustomisationMgr.WeaponType type in customMgr.allWeaponTypes)
		{
			// Reset for each type, so each weapon's first upgrade is config level 1.
			currentConfigLevel = 0;

			// For the base weapon, gold is tried only when the coin test fails. E.g. a base at
			// 5000 coins wins over earlier picks even with an empty wallet, provided it is unowned
			// and its star price is met.
			if (type.starPrice <= currentStarCount)
			{
				// First check to see if this tag is more expensive (if not, check gold)
				if (type.coinPrice != -1 && type.coinPrice > highestCoinPrice)
				{
					if (!player.IsWeaponUpgradeOwned(type.uniqueTag, 0))
					{
						uniqueTag = type.uniqueTag;
						tempConfigLevel = 0;
						highestCoinPrice = type.coinPrice;
						highestGoldPrice = type.goldPrice;
					}
				}
				else if (type.goldPrice != -1 && type.goldPrice > highestGoldPrice)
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
				// The number comes from position in the upgrades list, not from the entry's level
				// field.
				currentConfigLevel++;
				
				if (configLevel.starPrice <= currentStarCount)
				{
					// First check to see if this tag is more expensive (if not, check gold)
					if (configLevel.coinPrice != -1 && configLevel.coinPrice > highestCoinPrice)
					{
						if (!player.IsWeaponUpgradeOwned(type.uniqueTag, currentConfigLevel))
						{
							uniqueTag = type.uniqueTag;
							tempConfigLevel = currentConfigLevel;
							highestCoinPrice = configLevel.coinPrice;
							highestGoldPrice = configLevel.goldPrice;
						}
					}
					
					// This gold test runs independently of the coin test above, so either currency
					// can select the upgrade.
					if (configLevel.goldPrice != -1 && configLevel.goldPrice > highestGoldPrice)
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
