/*
 * Searches all permanent consumables for the most expensive perk the player can afford now and may
 * buy. It then optionally discounts that perk and prompts it in the consumables shop. Skips items
 * in the OneShot or Endless shop, the three bonus slots, and every group with the Stamina effect.
 * Returns false only when CustomisationCentral is missing; finding no perk still returns true.
 */
using System.Collections.Generic;
using UnityEngine;

public class IGM_PromptMostExpensivePerk : IGMActionEvent
{
	public float coinsDiscount;
	public float goldDiscount;
	
	public override bool Execute ()
	{
		GameObject consumablesCentralObj = GameObject.Find("CustomisationCentral");
		if (!consumablesCentralObj)
		{
			return false;
		}
		CustomisationPlayer playerData = CustomisationPlayer.GetPersistentInstance();
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		FrontendConsumablesMediator consumablesMediator = FrontendConsumablesMediator.GetFromCustomisationCentral();
		
		List<CustomisationMgr.ConsumableGroup> consumables = customisationMgr.FindAllPermanentConsumables();
		int numCoins = playerData.GetCurrentCoins();
		int numGold = playerData.GetCurrentGold();
		string mostExpensivePerk = string.Empty;
		// These start at -1 so any real price beats them. A price of -1 on an item means it is not
		// sold for that currency.
		int mostExpensiveCoins = -1;
		int mostExpensiveGold = -1;
		
		// Find the most expensive affordable perk
		foreach (CustomisationMgr.ConsumableGroup consumableGroup in consumables)
		{
			foreach (CustomisationMgr.ConsumableType consumableToCheck in consumableGroup.consumables)
			{
				// Filter out one-shots and the reusable perk
				if (consumableToCheck.IsAvailableForShop(CustomisationMgr.ConsumableType.Shop.OneShot))
				{
					continue;
				}
				if (consumableToCheck.IsAvailableForShop(CustomisationMgr.ConsumableType.Shop.Endless))
				{
					continue;
				}
				
				// Filter out the triple bonus, because it invalidates purchases
				if (consumableToCheck.slot == "Bonus_Cash01" ||
					consumableToCheck.slot == "Bonus_XP01" ||
					consumableToCheck.slot == "Bonus_Gold01")
				{
					continue;
				}
				
				if (playerData.CanItemBeBought(consumableGroup.effect, consumableToCheck))
				{
					if (consumableGroup.effect != CustomisationMgr.ConsumedEffect.Stamina)
					{
						// Coins are tested first, and gold only when the coin test fails. Example
						// with 300 coins and 10 gold: a 200-coin perk (gold -1) is kept and a
						// 350-coin perk is unaffordable. An 8-gold perk then replaces the 200-coin
						// one, because 8 beats the stored gold of -1.
						if (consumableToCheck.coinPrice != -1 && consumableToCheck.coinPrice <= numCoins && consumableToCheck.coinPrice > mostExpensiveCoins)
						{
							mostExpensivePerk = consumableToCheck.uniqueTag;
							mostExpensiveCoins = consumableToCheck.coinPrice;
							mostExpensiveGold = consumableToCheck.goldPrice;
						}
						else if (consumableToCheck.goldPrice != -1 && consumableToCheck.goldPrice <= numGold && consumableToCheck.goldPrice > mostExpensiveGold)
						{
							mostExpensivePerk = consumableToCheck.uniqueTag;
							mostExpensiveCoins = consumableToCheck.coinPrice;
							mostExpensiveGold = consumableToCheck.goldPrice;
						}
					}
				}
			}
		}

		if (mostExpensivePerk != string.Empty)
		{
			// Applied only when both discounts are non-zero. The gold discount is passed before
			// coins.
			if (coinsDiscount != 0 && goldDiscount != 0)
			{
				consumablesMediator.ApplyDiscount(mostExpensivePerk, goldDiscount, coinsDiscount);
			}
			
			consumablesMediator.PromptItem(mostExpensivePerk);
		}
		
		return true;
	}
}
