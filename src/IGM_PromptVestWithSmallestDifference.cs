/*
 * Finds the unowned, star-unlocked clothing item the player is closest to affording after
 * discounts, then optionally discounts and prompts it through the gear shop. searchByCoins and
 * searchByGold choose which currencies take part. Returns false when CustomisationCentral is
 * missing or no item is just out of reach.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IGM_PromptVestWithSmallestDifference : IGMActionEvent
{
	public float coinsDiscount;
	public float goldDiscount;
	
	public bool searchByCoins = true;
	public bool searchByGold = true;
	
	public override bool Execute ()
	{
		GameObject consumablesCentralObj = GameObject.Find("CustomisationCentral");
		if (!consumablesCentralObj)
		{
			return false;
		}
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		CustomisationPlayer playerData = CustomisationPlayer.GetPersistentInstance();
		FrontendGearMediator gearMediator = FrontendGearMediator.GetFromCustomisationCentral();
		
		int numCoins = playerData.GetCurrentCoins();
		int numGold = playerData.GetCurrentGold();
		int numStars = LevelProgressionData.Instance.GetTotalStarCount();
		
		List<CustomisationMgr.GearItem> vests = customisationMgr.GetAllGearOfType(CustomisationPlayer.GearType.Clothing);
		string desirableItem = string.Empty;
		// Negative shortfalls are compared, so -Int32.MaxValue lets the first real shortfall win.
		int lowestDifferenceCoins = -Int32.MaxValue;
		int lowestDifferenceGold = -Int32.MaxValue;
		
		int discountedCoins = -1;
		int discountedGold = -1;
		int differenceCoins = -Int32.MaxValue;
		int differenceGold = -Int32.MaxValue;
		
		// Find the vest the player is closest to affording
		foreach (CustomisationMgr.GearItem vestToCheck in vests)
		{
			if (!playerData.IsGearOwned(vestToCheck.uniqueTag, CustomisationPlayer.GearType.Clothing) && numStars >= vestToCheck.starPrice)
			{
				discountedCoins = IGMUtils.GetDiscountedPrice(vestToCheck.coinPrice, coinsDiscount);
				discountedGold = IGMUtils.GetDiscountedPrice(vestToCheck.goldPrice, goldDiscount);
				
				// A negative value means the player is short by that amount. Zero or more means
				// the item is already affordable, and such an item is never picked.
				differenceCoins = numCoins - discountedCoins;
				differenceGold = numGold - discountedGold;
				
				// Keeps the shortfall nearest zero. With 1000 coins, vests discounted to 1400 and
				// 1100 give -400 and then -100, so the 1100 vest is kept. Gold is checked only
				// when the coin test fails, and a pick stores both differences.
				if (searchByCoins && discountedCoins != -1 && differenceCoins > lowestDifferenceCoins && differenceCoins < 0)
				{
					desirableItem = vestToCheck.uniqueTag;
					lowestDifferenceCoins = differenceCoins;
					lowestDifferenceGold = differenceGold;
				}
				else if (searchByGold && discountedGold != -1 && differenceGold > lowestDifferenceGold && differenceGold < 0)
				{
					desirableItem = vestToCheck.uniqueTag;
					lowestDifferenceCoins = differenceCoins;
					lowestDifferenceGold = differenceGold;
				}
			}
		}
		
		if (desirableItem != string.Empty)
		{
			if (coinsDiscount != 0 && goldDiscount != 0)
			{
				// The ranking discounts are applied to the chosen vest only when both are
				// non-zero. Gold is passed first.
				gearMediator.ApplyDiscount(desirableItem, goldDiscount, coinsDiscount);
			}
			
			gearMediator.PromptItem(desirableItem);
			
			return true;
		}
		
		return false;
	}
}
