/*
 * Finds the buyable permanent perk whose discounted price is above the player's balance by the
 * smallest amount, then optionally discounts and prompts it. Skips OneShot and Endless shop items,
 * the three bonus slots and Stamina groups. searchByCoins and searchByGold can each leave one
 * currency out of the search. Returns false only when CustomisationCentral is missing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IGM_PromptPerkWithLowestDifference : IGMActionEvent
{
	public float coinsDiscount;
	public float goldDiscount;
	
	/// <summary>
	/// Setting either flag to false removes that currency from the search.
	/// </summary>
	public bool searchByCoins = true;
	public bool searchByGold = true;
	
	public override bool Execute()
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
		
		string desirablePerk = string.Empty;
		// Shortfalls are negative, so starting at -Int32.MaxValue lets the first real shortfall
		// win.
		int lowestDifferenceCoins = -Int32.MaxValue;
		int lowestDifferenceGold = -Int32.MaxValue;
		
		int discountedCoins = -1;
		int discountedGold = -1;
		int differenceCoins = -Int32.MaxValue;
		int differenceGold = -Int32.MaxValue;
		
		// Find the perk the player is closest to affording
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
						discountedCoins = IGMUtils.GetDiscountedPrice(consumableToCheck.coinPrice, coinsDiscount);
						discountedGold = IGMUtils.GetDiscountedPrice(consumableToCheck.goldPrice, goldDiscount);
						
						// This is balance minus discounted price. A negative value means the
						// player is short by that amount.
						differenceCoins = numCoins - discountedCoins;
						differenceGold = numGold - discountedGold;
						
						// Only shortfalls below zero count, and the one closest to zero wins.
						// Example with 100 coins: perks discounted to 150 and 120 give -50 and
						// then -20, so the 120 perk is kept. A perk discounted to 90 (+10) is
						// ignored. Gold is tried only when the coin test fails.
						if (searchByCoins && discountedCoins != -1 && differenceCoins > lowestDifferenceCoins && differenceCoins < 0)
						{
							desirablePerk = consumableToCheck.uniqueTag;
							lowestDifferenceCoins = differenceCoins;
							lowestDifferenceGold = differenceGold;
						}
						else if (searchByGold && discountedGold != -1 && differenceGold > lowestDifferenceGold && differenceGold < 0)
						{
							desirablePerk = consumableToCheck.uniqueTag;
							lowestDifferenceCoins = differenceCoins;
							lowestDifferenceGold = differenceGold;
						}
					}
				}
			}
		}

		if (desirablePerk != string.Empty)
		{
			if (coinsDiscount != 0 && goldDiscount != 0)
			{
				// The discounts used for ranking are applied to the chosen perk only when both are
				// non-zero.
				consumablesMediator.ApplyDiscount(desirablePerk, goldDiscount, coinsDiscount);
			}
			
			consumablesMediator.PromptItem(desirablePerk);
		}
		
		return true;
	}
}
