/*
 * Condition true on floor completion when any clothing item is both unowned and affordable in
 * coins or gold.
 */
using UnityEngine;
using System;

public class IGMCanBuyGear : IGMCondition
{
	public IGMCanBuyGear()
	{
	}

	public override void OnFloorComplete()
	{
		Boolean result = false;
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		int currentGold = player.GetCurrentGold();
		int currentCoins = player.GetCurrentCoins();

		CustomisationMgr instance = CustomisationMgr.GetFromCustomisationCentral();
		foreach (CustomisationMgr.GearItem item in instance.allClothingItemTypes)
		{
			// A price of 0 counts as affordable, and only a negative price rules out that
			// currency; the loop stops at the first match.
			Boolean canUseGold = ((item.coinPrice >= 0) && (item.coinPrice <= currentCoins)) || ((item.goldPrice >= 0) && (item.goldPrice <= currentGold));
			if (canUseGold && !player.IsGearOwned(item.uniqueTag, CustomisationPlayer.GearType.Clothing))
			{
				result = true;
				break;
			}
		}
		BaseDoFloorUpdate(result);
	}
}
