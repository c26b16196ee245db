/*
 * Prompts the highest-priced perk the player may buy among the permanent consumables, ignoring the
 * player's coin and gold balance. Skips OneShot and Endless shop items, the three bonus slots and
 * Stamina groups. An optional discount is applied before the prompt. Returns false only without
 * the CustomisationCentral object.
 */
using System.Collections.Generic;
using UnityEngine;

public class IGM_PromptMostExpensivePerkDisregardMoney : IGMActionEvent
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
		string mostExpensivePerk = string.Empty;
		int mostExpensiveCoins = -1;
		// The search starts at -1 so any real price wins. A price of -1 on an item means it is not
		// sold for that currency.
		int mostExpensiveGold = -1;
		
		// Find the most expensive perk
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
						// There is no balance check, so a perk costing more than the player holds
						// can win. Coins are compared first, and gold only when the coin test
						// fails. Each pick overwrites both maxima, so a gold-only perk after a
						// coin-only one replaces it whenever its gold price is above -1.
						if (consumableToCheck.coinPrice != -1 && consumableToCheck.coinPrice > mostExpensiveCoins)
						{
							mostExpensivePerk = consumableToCheck.uniqueTag;
							mostExpensiveCoins = consumableToCheck.coinPrice;
							mostExpensiveGold = consumableToCheck.goldPrice;
						}
						else if (consumableToCheck.goldPrice != -1 && consumableToCheck.goldPrice > mostExpensiveGold)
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
			if (coinsDiscount != 0 && goldDiscount != 0)
			{
				// Needs both discounts to be non-zero. The arguments go gold first, then coins.
				consumablesMediator.ApplyDiscount(mostExpensivePerk, goldDiscount, coinsDiscount);
			}
			
			consumablesMediator.PromptItem(mostExpensivePerk);
		}
		
		return true;
	}
}
