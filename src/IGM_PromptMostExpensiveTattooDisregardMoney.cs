/*
 * Chooses the highest-priced tattoo that is visible, unlocked by stars and not owned, whatever the
 * player's coins or gold, then optionally discounts and prompts it. Returns false when
 * CustomisationCentral is missing or no tattoo qualifies.
 */
using System.Collections.Generic;
using UnityEngine;

public class IGM_PromptMostExpensiveTattooDisregardMoney : IGMActionEvent
{
	public float coinsDiscount;
	public float goldDiscount;
	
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
		
		int numStars = LevelProgressionData.Instance.GetTotalStarCount();
		
		List<CustomisationMgr.GearItem> gear = customisationMgr.GetAllGearOfType(CustomisationPlayer.GearType.Tattoos);
		string mostExpensiveItem = string.Empty;
		int mostExpensiveCoins = -1;
		int mostExpensiveGold = -1;
		
		// Find the most expensive gear piece
		foreach (CustomisationMgr.GearItem gearToCheck in gear)
		{
			if (numStars >= gearToCheck.starPrice && !gearToCheck.hidden && !playerData.IsGearOwned(gearToCheck.uniqueTag, CustomisationPlayer.GearType.Tattoos))
			{
				// There is no affordability test, so price alone decides. Example: tattoos at 400
				// and then 900 coins leave the 900 one. If that tattoo's gold price is -1, a
				// following 5-gold tattoo still replaces it.
				if (gearToCheck.coinPrice != -1 && gearToCheck.coinPrice > mostExpensiveCoins)
				{
					mostExpensiveItem = gearToCheck.uniqueTag;
					mostExpensiveCoins = gearToCheck.coinPrice;
					mostExpensiveGold = gearToCheck.goldPrice;
				}
				else if (gearToCheck.goldPrice != -1 && gearToCheck.goldPrice > mostExpensiveGold)
				{
					mostExpensiveItem = gearToCheck.uniqueTag;
					mostExpensiveCoins = gearToCheck.coinPrice;
					mostExpensiveGold = gearToCheck.goldPrice;
				}
			}
		}
		
		if (mostExpensiveItem != string.Empty)
		{
			if (coinsDiscount != 0 && goldDiscount != 0)
			{
				// Both discounts must be non-zero for the discount to be applied.
				gearMediator.ApplyDiscount(mostExpensiveItem, goldDiscount, coinsDiscount);
			}
			
			gearMediator.PromptItem(mostExpensiveItem);
			
			return true;
		}
		
		return false;
	}
}
