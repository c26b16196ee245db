/*
 * Picks the most expensive attachment for the equipped weapon that the player can afford and does
 * not yet own, then optionally discounts it and prompts it. Configuration level 1 reads the weapon
 * type's own attachments. Any other level reads the attachments of the upgrade whose level field
 * matches. Ownership checks and the prompt both use the configuration level minus one. Returns
 * true whenever CustomisationCentral exists, even if no attachment was chosen.
 */
using UnityEngine;

public class IGM_PromptMostExpensiveAttachment : IGMActionEvent
{
	public float coinsDiscount;
	public float goldDiscount;
	
	public override bool Execute ()
	{
		GameObject customisationCentralObj = GameObject.Find("CustomisationCentral");
		if (!customisationCentralObj)
		{
			return false;
		}
		FrontendWeaponsMediator weaponsMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
		CustomisationPlayer playerData = CustomisationPlayer.GetPersistentInstance();
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		
		string equippedWeaponTag = playerData.GetEquippedWeaponTag();
		int equippedWeaponConfigLevel = playerData.GetEquippedWeaponConfigLevel();
		CustomisationMgr.WeaponType equippedWeaponToCheck;
		
		int numCoins = playerData.GetCurrentCoins();
		int numGold = playerData.GetCurrentGold();
		
		customisationMgr.FindWeaponType(equippedWeaponTag, out equippedWeaponToCheck);
		
		// Starting at -1 lets any real price beat the start value. The coin and gold maxima are
		// tracked separately.
		int newMostExpensiveCoins = -1;
		int newMostExpensiveGold = -1;
		string mostExpensiveAttachment = string.Empty;
		
		if (equippedWeaponConfigLevel == 1)
		{
			foreach (CustomisationMgr.WeaponAttachment attachment in equippedWeaponToCheck.attachments)
			{
				if (!playerData.IsWeaponAttachmentOwned(equippedWeaponTag, equippedWeaponConfigLevel - 1, attachment.uniqueTag))
				{
					// Coins are tried first, and the gold branch runs only when the coin test
					// fails. Each pick stores both of its prices. So after a 500-coin attachment
					// with a gold price of -1, a later 20-gold attachment still wins because 20 >
					// -1.
					if (attachment.coinPrice != -1 && attachment.coinPrice > newMostExpensiveCoins && numCoins >= attachment.coinPrice)
					{
						mostExpensiveAttachment = attachment.uniqueTag;
						newMostExpensiveCoins = attachment.coinPrice;
						newMostExpensiveGold = attachment.goldPrice;
					}
					else if (attachment.goldPrice != -1 && attachment.goldPrice > newMostExpensiveGold && numGold >= attachment.goldPrice)
					{
						mostExpensiveAttachment = attachment.uniqueTag;
						newMostExpensiveCoins = attachment.coinPrice;
						newMostExpensiveGold = attachment.goldPrice;
					}
				}
			}
		}
		else
		{
			foreach (CustomisationMgr.WeaponUpgrade upgrade in equippedWeaponToCheck.upgrades)
			{
				// Only the upgrade at the equipped configuration level contributes attachments.
				if (upgrade.level != equippedWeaponConfigLevel)
				{
					continue;
				}
				
				foreach (CustomisationMgr.WeaponAttachment attachment in upgrade.attachments)
				{
					// Owned upgrade attachments are skipped, checked at the same 0-based level as the prompt.
					if (playerData.IsWeaponAttachmentOwned(equippedWeaponTag, equippedWeaponConfigLevel - 1, attachment.uniqueTag))
					{
						continue;
					}
					if (attachment.coinPrice != -1 && attachment.coinPrice > newMostExpensiveCoins && numCoins >= attachment.coinPrice)
					{
						mostExpensiveAttachment = attachment.uniqueTag;
						newMostExpensiveCoins = attachment.coinPrice;
						newMostExpensiveGold = attachment.goldPrice;
					}
					else if (attachment.goldPrice != -1 && attachment.goldPrice > newMostExpensiveGold && numGold >= attachment.goldPrice)
					{
						mostExpensiveAttachment = attachment.uniqueTag;
						newMostExpensiveCoins = attachment.coinPrice;
						newMostExpensiveGold = attachment.goldPrice;
					}
				}
			}
		}
		
		if (mostExpensiveAttachment != string.Empty)
		{
			if (coinsDiscount != 0 && goldDiscount != 0)
			{
				// Runs only when both discounts are non-zero. This call passes gold before coins.
				weaponsMediator.ApplyAttachmentDiscount(mostExpensiveAttachment, goldDiscount, coinsDiscount);
			}
			
			// The level is read again from the player data and made 0-based. For example,
			// configuration level 3 prompts level 2.
			weaponsMediator.PromptAttachment(playerData.GetEquippedWeaponTag(), playerData.GetEquippedWeaponConfigLevel() - 1, mostExpensiveAttachment, false);
		}
		
		return true;
	}
}
