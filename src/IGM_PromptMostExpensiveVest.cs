/*
 * Execute finds the highest-priced clothing item the player does not own, has enough stars for,
 * and can pay for in coins or gold. It then optionally discounts and prompts that item in the gear
 * shop. unityAddVoidVest prompts the item tagged VEST_LVL_0 without any checks.
 */
using System.Collections.Generic;
using UnityEngine;

public class IGM_PromptMostExpensiveVest : IGMActionEvent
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
		
		int numCoins = playerData.GetCurrentCoins();
		int numGold = playerData.GetCurrentGold();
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
				// Affordability here uses a strict less-than. With 500 coins, a 500-coin vest is
				// not chosen, while a 499-coin vest is. Coins are tried first, and gold only when
				// the coin test fails.
				if (vestToCheck.coinPrice != -1 && vestToCheck.coinPrice < numCoins && vestToCheck.coinPrice > mostExpensiveCoins)
				{
					mostExpensiveVest = vestToCheck.uniqueTag;
					mostExpensiveCoins = vestToCheck.coinPrice;
					mostExpensiveGold = vestToCheck.goldPrice;
				}
				else if (vestToCheck.goldPrice != -1 && vestToCheck.goldPrice < numGold && vestToCheck.goldPrice > mostExpensiveGold)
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
				// Skipped unless both discounts are non-zero. Gold goes first in the call.
				gearMediator.ApplyDiscount(mostExpensiveVest, goldDiscount, coinsDiscount);
			}
			
			gearMediator.PromptItem(mostExpensiveVest);
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Does not look for the CustomisationCentral object and returns true in every case.
	/// </summary>
	public override bool unityAddVoidVest()
	{
		FrontendGearMediator gearMediator = FrontendGearMediator.GetFromCustomisationCentral();
        gearMediator.PromptItem("VEST_LVL_0");
		
		return true;
	}
}
