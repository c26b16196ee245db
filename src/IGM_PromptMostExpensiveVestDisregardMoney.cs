/*
 * Finds the highest-priced clothing item the player does not own and has enough stars for,
 * ignoring current coins and gold. It then optionally discounts and prompts that item through the
 * gear shop. Returns false when CustomisationCentral is missing or no item qualifies.
 */
using System.Collections.Generic;
using UnityEngine;

public class IGM_PromptMostExpensiveVestDisregardMoney : IGMActionEvent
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
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		CustomisationPlayer playerData = CustomisationPlayer.GetPersistentInstance();
		FrontendGearMediator gearMediator = FrontendGearMediator.GetFromCustomisationCentral();
		
		int numStars = LevelProgressionData.Instance.GetTotalStarCount();
		
		List<CustomisationMgr.GearItem> vests = customisationMgr.GetAllGearOfType(CustomisationPlayer.GearType.Clothing);
		string mostExpensiveVest = string.Empty;
		int mostExpensiveCoins = -1;
		int mostExpensiveGold = -1;
		
		// Find the most expensive gear piece
		foreach (CustomisationMgr.GearItem vestToCheck in vests)
		{
			if (!playerData.IsGearOwned(vestToCheck.uniqueTag, CustomisationPlayer.GearType.Clothing) && numStars >= vestToCheck.starPrice)
			{
				// Price alone decides. Coins are compared first, and gold only when that test
				// fails. A pick overwrites both maxima, so a gold-priced vest can replace a
				// coin-only vest whose gold price is -1.
				if (vestToCheck.coinPrice != -1 && vestToCheck.coinPrice > mostExpensiveCoins)
				{
					mostExpensiveVest = vestToCheck.uniqueTag;
					mostExpensiveCoins = vestToCheck.coinPrice;
					mostExpensiveGold = vestToCheck.goldPrice;
				}
				else if (vestToCheck.goldPrice != -1 && vestToCheck.goldPrice > mostExpensiveGold)
				{
					mostExpensiveVest = vestToCheck.uniqueTag;
					mostExpensiveCoins = vestToCheck.coinPrice;
					mostExpensiveGold = vestToCheck.goldPrice;
				}
			}
		}
		
		if (mostExpensiveVest != string.Empty)
		{
			if (coinsDiscount != 0 && goldDiscount != 0)
			{
				// Applied only if both discounts are non-zero.
				gearMediator.ApplyDiscount(mostExpensiveVest, goldDiscount, coinsDiscount);
			}
			
			gearMediator.PromptItem(mostExpensiveVest);
			
			return true;
		}
		
		return false;
	}
}
