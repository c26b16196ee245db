/*
 * Prompts the priciest unowned attachment the player can currently afford, for the highest config
 * level owned of the weapon type named by weaponCategory. First the highest owned level is found
 * from upgrade ownership. Then the attachments for that level are scanned, and only those covered
 * by the current coin or gold balance are kept. The pick is optionally discounted and prompted,
 * and true is returned only when something was prompted.
 */
using UnityEngine;
using System;


public class IGM_PromptMostExpensiveAttachmentForHighestWeaponInCategory : IGMActionEvent
{
	public string weaponCategory;
	public float coinsDiscount;
	public float goldDiscount;
	
	public override bool Execute()
	{
		GameObject co = GameObject.Find("CustomisationCentral");
		
		if (co == null)
			return false;
		
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		CustomisationMgr customMgr = CustomisationMgr.GetFromCustomisationCentral();
		FrontendWeaponsMediator frontendMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
		
		// Stays -1 when nothing is owned; no upgrade has level -1, so the scan below finds nothing
		// and false is returned.
		int highestConfigLevel = -1;
		CustomisationMgr.WeaponType type;
		// Balances are read once, before any discount, and are compared with the undiscounted
		// prices.
		int currentCoins = player.GetCurrentCoins();
		int currentGold = player.GetCurrentGold();
		
		int highestCoinPrice = -1;
		int highestGoldPrice = -1;
		string uniqueTagToPromote = string.Empty;
		
		customMgr.FindWeaponType(weaponCategory, out type);
		
		if (player.IsWeaponUpgradeOwned(weaponCategory, 0).Equals(true))
		{
			highestConfigLevel = 1;
		}
		
		// Each entry checks ownership at index level-1, and the last owned entry in list order
		// wins. E.g. owning indices 0 and 1 with upgrade levels 2 and 3 gives 1, then 2, then
		// stays at 2 because index 2 is not owned.
		foreach (var currentUpgrade in type.upgrades)
		{
			if (player.IsWeaponUpgradeOwned(weaponCategory, currentUpgrade.level - 1).Equals(true))
			{
				highestConfigLevel = currentUpgrade.level;
			}
		}
		
		// Level 1 reads the type's own attachment list, and every other level reads the
		// attachments of the upgrade with that exact level.
		if (highestConfigLevel == 1)
		{
			foreach (var currentAttachment in type.attachments)
			{
				bool owned = player.IsWeaponAttachmentOwned(weaponCategory, highestConfigLevel - 1, currentAttachment.uniqueTag);
				
				if (!owned)
				{
					// Only prices the player can pay now qualify. E.g. with 400 coins, a 500-coin
					// attachment falls through to the gold test, where it can still win if gold
					// covers its gold price.
					if (currentAttachment.coinPrice != -1 && currentAttachment.coinPrice > highestCoinPrice && currentCoins >= currentAttachment.coinPrice)
					{
						uniqueTagToPromote = currentAttachment.uniqueTag;
						highestCoinPrice = currentAttachment.coinPrice;
						highestGoldPrice = currentAttachment.goldPrice;
					}
					else if (currentAttachment.goldPrice != -1 && currentAttachment.goldPrice > highestGoldPrice && currentGold >= currentAttachment.goldPrice)
					{
						uniqueTagToPromote = currentAttachment.uniqueTag;
						highestCoinPrice = currentAttachment.coinPrice;
						highestGoldPrice = currentAttachment.goldPrice;
					}
				}
			}
		}
		else
		{
			foreach (var currentUpgrade in type.upgrades)
			{
				if (currentUpgrade.level != highestConfigLevel)
				{
					continue;
				}
				
				foreach (var currentAttachment in currentUpgrade.attachments)
				{
					bool owned = player.IsWeaponAttachmentOwned(weaponCategory, highestConfigLevel - 1, currentAttachment.uniqueTag);
					
					if (!owned)
					{
						// This applies the same affordability and coin-then-gold rule to the
						// attachments of the matching upgrade only.
						if (currentAttachment.coinPrice != -1 && currentAttachment.coinPrice > highestCoinPrice && currentCoins >= currentAttachment.coinPrice)
						{
							uniqueTagToPromote = currentAttachment.uniqueTag;
							highestCoinPrice = currentAttachment.coinPrice;
							highestGoldPrice = currentAttachment.goldPrice;
						}
						else if (currentAttachment.goldPrice != -1 && currentAttachment.goldPrice > highestGoldPrice && currentGold >= currentAttachment.goldPrice)
						{
							uniqueTagToPromote = currentAttachment.uniqueTag;
							highestCoinPrice = currentAttachment.coinPrice;
							highestGoldPrice = currentAttachment.goldPrice;
						}
					}
				}
			}		
		}
		
		if (uniqueTagToPromote != string.Empty)
		{
			// The discount is applied only when both fractions are non-zero.
			if(coinsDiscount != 0 && goldDiscount != 0)
			{
				frontendMediator.ApplyAttachmentDiscount(uniqueTagToPromote, goldDiscount, coinsDiscount);
			}
			
			// Passes the ownership index highestConfigLevel - 1, which is the same index used in
			// the checks above.
			frontendMediator.PromptAttachment(weaponCategory, highestConfigLevel - 1, uniqueTagToPromote, false);
			return true;
		}
		
		return false;
	}
}
