/*
 * Chooses the highest-priced tattoo that is visible, unlocked by the player's star total, not
 * owned, and affordable with current coins or gold. It then optionally discounts and prompts that
 * tattoo through the gear shop. Returns true only when a tattoo was prompted.
 */
using System.Collections.Generic;
using UnityEngine;

public class IGM_PromptMostExpensiveTattoo : IGMActionEvent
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
		
		int numCoins = playerData.GetCurrentCoins();
		int numGold = playerData.GetCurrentGold();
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
				// Coins take precedence, and gold is checked only when the coin test fails. A pick
				// stores both of its prices, so a stored -1 in the unused currency lets a later
				// item priced in that currency replace it.
				if (gearToCheck.coinPrice != -1 && gearToCheck.coinPrice <= numCoins && gearToCheck.coinPrice > mostExpensiveCoins)
				{
					mostExpensiveItem = gearToCheck.uniqueTag;
					mostExpensiveCoins = gearToCheck.coinPrice;
					mostExpensiveGold = gearToCheck.goldPrice;
				}
				else if (gearToCheck.goldPrice != -1 && gearToCheck.goldPrice <= numGold && gearToCheck.goldPrice > mostExpensiveGold)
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
				// Runs only when both discounts are non-zero. Gold is passed first.
				gearMediator.ApplyDiscount(mostExpensiveItem, goldDiscount, coinsDiscount);
			}
			
			gearMediator.PromptItem(mostExpensiveItem);
			
			return true;
		}
		
		return false;
	}
}
