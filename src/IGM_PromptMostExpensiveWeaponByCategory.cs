using UnityEngine;


/// <summary>
/// Prompts the priciest unowned, star-unlocked and affordable level of one named weapon.
/// </summary>
public class IGM_PromptMostExpensiveWeaponByCategory : IGMActionEvent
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
		
		int currentCoins = player.GetCurrentCoins();
		int currentGold = player.GetCurrentGold();
		int currentStarCount = SingletonBehaviour<LevelProgressionData>.Instance.GetTotalStarCount();
		
		// Not reset inside the loop; if more than one type matched the tag, indices would keep
		// counting up.
		int currentConfigLevel = 0;
		int tempConfigLevel = -1;
		int highestCoinPrice = -1;
		int highestGoldPrice = -1;
		
		foreach (CustomisationMgr.WeaponType type in customMgr.allWeaponTypes)
		{
			// Only types whose tag equals the category are considered.
			if (type.uniqueTag != weaponCategory)
			{
				continue;
			}
			
			if (type.starPrice <= currentStarCount)
			{
				// First check to see if this tag is more expensive and we have the money to buy it (if not, check gold)
				if (type.coinPrice > highestCoinPrice && type.coinPrice <= currentCoins)
				{
					if (!player.IsWeaponUpgradeOwned(type.uniqueTag, 0))
					{
						tempConfigLevel = 0;
						highestCoinPrice = type.coinPrice;
						highestGoldPrice = type.goldPrice;
					}
				}
				else if (type.goldPrice > highestGoldPrice && type.goldPrice <= currentGold)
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
				currentConfigLevel++;
				
				if (configLevel.starPrice <= currentStarCount)
				{
					// First check to see if this tag is more expensive and we have the money to buy it (if not, check gold)
					if (configLevel.coinPrice > highestCoinPrice && configLevel.coinPrice <= currentCoins)
					{
						if (!player.IsWeaponUpgradeOwned(type.uniqueTag, currentConfigLevel))
						{
							tempConfigLevel = currentConfigLevel;
							highestCoinPrice = configLevel.coinPrice;
							highestGoldPrice = configLevel.goldPrice;
						}
					}
					
					// Checked regardless of the coin result, so a higher gold price can override a
					// coin-based pick.
					if (configLevel.goldPrice > highestGoldPrice && configLevel.goldPrice <= currentGold)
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
