/*
 * Prompts the priciest unowned attachment for the highest config level owned of the weapon type
 * named by weaponCategory, without comparing prices with the player's balances. First the highest
 * owned level is found, then that level's attachments are scanned. The pick is optionally
 * discounted and prompted, and true is returned only when something was prompted.
 */
using UnityEngine;
using System;


public class IGM_PromptMostExpensiveAttachmentForHighestWeaponInCategoryDisregardMoney : IGMActionEvent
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
		
		// Stays -1 when nothing is owned, and then no upgrade level matches, so false is returned.
		int highestConfigLevel = -1;
		CustomisationMgr.WeaponType type;
		
		int highestCoinPrice = -1;
		int highestGoldPrice = -1;
		string uniqueTagToPromote = string.Empty;
		
		customMgr.FindWeaponType(weaponCategory, out type);
		
		if (player.IsWeaponUpgradeOwned(weaponCategory, 0).Equals(true))
		{
			highestConfigLevel = 1;
		}
		
		// The last owned entry in list order sets the level. E.g. owning indices 0 and 2 with
		// upgrade levels 2 and 3 ends at 3, even though index 1 is not owned.
		foreach (var currentUpgrade in type.upgrades)
		{
			if (player.IsWeaponUpgradeOwned(weaponCategory, currentUpgrade.level - 1).Equals(true))
			{
				highestConfigLevel = currentUpgrade.level;
			}
		}
		
		// Level 1 reads the type's own attachment list; any other level reads only the upgrade
		// whose level equals it.
		if (highestConfigLevel == 1)
		{
			foreach (var currentAttachment in type.attachments)
			{
				bool owned = player.IsWeaponAttachmentOwned(weaponCategory, highestConfigLevel - 1, currentAttachment.uniqueTag);
				
				if (!owned)
				{
					// Coins are compared first, gold only when the coin test fails, and a winner
					// carries both of its prices into the running highs. E.g. a 900-coin
					// attachment wins even when the player holds 0 coins.
					if (currentAttachment.coinPrice != -1 && currentAttachment.coinPrice > highestCoinPrice)
					{
						uniqueTagToPromote = currentAttachment.uniqueTag;
						highestCoinPrice = currentAttachment.coinPrice;
						highestGoldPrice = currentAttachment.goldPrice;
					}
					else if (currentAttachment.goldPrice != -1 && currentAttachment.goldPrice > highestGoldPrice)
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
						// Same coin-then-gold rule, limited to the attachments of the matching
						// upgrade.
						if (currentAttachment.coinPrice != -1 && currentAttachment.coinPrice > highestCoinPrice)
						{
							uniqueTagToPromote = currentAttachment.uniqueTag;
							highestCoinPrice = currentAttachment.coinPrice;
							highestGoldPrice = currentAttachment.goldPrice;
						}
						else if (currentAttachment.goldPrice != -1 && currentAttachment.goldPrice > highestGoldPrice)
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
			
			// The ownership index passed here is highestConfigLevel - 1, as in the checks above.
			frontendMediator.PromptAttachment(weaponCategory, highestConfigLevel - 1, uniqueTagToPromote, false);
			return true;
		}
		
		return false;
	}
}
