/*
 * Finds the priciest attachment the player does not yet own for the equipped weapon at its
 * equipped config level, without checking whether the player can afford it. The chosen attachment
 * is then optionally discounted and prompted in the weapons frontend. Config level 1 reads the
 * weapon type's own attachment list, while other levels read the upgrade entry with a matching
 * level. Ownership is queried with the level minus one, which is the same index later passed to
 * PromptAttachment.
 */
using UnityEngine;


public class IGM_PromptMostExpensiveAttachmentDisregardMoney : IGMActionEvent
{
	public float coinsDiscount;
	public float goldDiscount;
	
	public override bool Execute()
	{
		GameObject co = GameObject.Find("CustomisationCentral");
		
		// Fails before any lookup when the CustomisationCentral object is absent.
		if (co == null)
			return false;
		
		FrontendWeaponsMediator frontendMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		CustomisationMgr.WeaponType type;
		CustomisationMgr customMgr = CustomisationMgr.GetFromCustomisationCentral();
		
		string equippedWeapon = player.GetEquippedWeaponTag();
		int equippedWeaponConfigLevel = player.GetEquippedWeaponConfigLevel();
		customMgr.FindWeaponType(equippedWeapon, out type);
		
		// Both running highs start at -1, so the first unowned attachment with any real price in
		// either currency becomes the pick.
		int highestCoinPrice = -1;
		int highestGoldPrice = -1;
		string uniqueTagToPromote = string.Empty;
		
		// Any level other than 1 searches the upgrades instead, so a level with no matching
		// upgrade entry leaves the tag empty and nothing is prompted.
		if (equippedWeaponConfigLevel == 1)
		{
			foreach (var currentAttachment in type.attachments)
			{
				bool owned = player.IsWeaponAttachmentOwned(equippedWeapon, equippedWeaponConfigLevel - 1, currentAttachment.uniqueTag);
				
				if (!owned)
				{
					// The coin price is tested first and gold only when that fails, and a winner
					// records both of its prices. E.g. A (coin 200, gold 5) is picked, then B
					// (coin 300, gold 3) wins on coins, then C (coin -1, gold 10) wins on gold
					// because 10 > 3.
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
				if (currentUpgrade.level != equippedWeaponConfigLevel)
				{
					continue;
				}
				
				foreach (var currentAttachment in currentUpgrade.attachments)
				{
					bool owned = player.IsWeaponAttachmentOwned(equippedWeapon, equippedWeaponConfigLevel - 1, currentAttachment.uniqueTag);
					
					if (!owned)
					{
						// This uses the same coin-then-gold rule as the level 1 branch, applied
						// only to attachments of the upgrade whose level equals the equipped
						// level.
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
			// The discount is applied only when both fractions are non-zero; a single zero skips
			// it for both currencies.
			if(coinsDiscount != 0 && goldDiscount != 0)
			{
				frontendMediator.ApplyAttachmentDiscount(uniqueTagToPromote, goldDiscount, coinsDiscount);
			}
			
			frontendMediator.PromptAttachment(player.GetEquippedWeaponTag(), player.GetEquippedWeaponConfigLevel() - 1, uniqueTagToPromote, false);
		}
		
		// Returns true whether or not an attachment was found and prompted.
		return true;
	}
}
