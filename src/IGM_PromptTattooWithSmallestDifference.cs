/*
 * Finds the visible, star-unlocked tattoo the player is closest to affording after discounts, then
 * optionally discounts and prompts it in the gear shop. searchByCoins and searchByGold choose
 * which currencies are searched. Returns false when CustomisationCentral is missing or no tattoo
 * is just out of reach.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IGM_PromptTattooWithSmallestDifference : IGMActionEvent
{
	public float coinsDiscount;
	public float goldDiscount;
	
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
		FrontendGearMediator gearMediator = FrontendGearMediator.GetFromCustomisationCentral();
		
		int numCoins = playerData.GetCurrentCoins();
		int numGold = playerData.GetCurrentGold();
		int numStars = LevelProgressionData.Instance.GetTotalStarCount();
		
		List<CustomisationMgr.GearItem> gear = customisationMgr.GetAllGearOfType(CustomisationPlayer.GearType.Tattoos);
		string desirableItem = string.Empty;
		// Shortfalls are negative, so starting at -Int32.MaxValue lets any real shortfall win.
		int lowestDifferenceCoins = -Int32.MaxValue;
		int lowestDifferenceGold = -Int32.MaxValue;
		
		int discountedCoins = -1;
		int discountedGold = -1;
		int differenceCoins = -Int32.MaxValue;
		int differenceGold = -Int32.MaxValue;
		
		// Find the gear piece the player is closest to affording
		foreach (CustomisationMgr.GearItem gearToCheck in gear)
		{
			// Only stars and visibility are checked here; ownership is not.
			if (numStars >= gearToCheck.starPrice && !gearToCheck.hidden)
			{
				discountedCoins = IGMUtils.GetDiscountedPrice(gearToCheck.coinPrice, coinsDiscount);
				discountedGold = IGMUtils.GetDiscountedPrice(gearToCheck.goldPrice, goldDiscount);
				
				differenceCoins = numCoins - discountedCoins;
				differenceGold = numGold - discountedGold;
				
				// Only a negative difference counts, and the one nearest zero wins. With 200
				// coins, tattoos discounted to 260 and 230 coins give -60 and then -30, so the 230
				// one is kept. The gold test runs only when the coin test fails, and a pick stores
				// both differences.
				if (searchByCoins && discountedCoins != -1 && differenceCoins > lowestDifferenceCoins && differenceCoins < 0)
				{
					desirableItem = gearToCheck.uniqueTag;
					lowestDifferenceCoins = differenceCoins;
					lowestDifferenceGold = differenceGold;
				}
				else if (searchByGold && discountedGold != -1 && differenceGold > lowestDifferenceGold && differenceGold < 0)
				{
					desirableItem = gearToCheck.uniqueTag;
					lowestDifferenceCoins = differenceCoins;
					lowestDifferenceGold = differenceGold;
				}
			}
		}
		
		if (desirableItem != string.Empty)
		{
			if (coinsDiscount != 0 && goldDiscount != 0)
			{
				// Applied only when both discounts are non-zero. Gold is passed first.
				gearMediator.ApplyDiscount(desirableItem, goldDiscount, coinsDiscount);
			}
			
			gearMediator.PromptItem(desirableItem);
			
			return true;
		}
		
		return false;
	}
}
