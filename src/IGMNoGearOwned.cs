/*
 * Condition true on floor completion when the player owns no armour and at least one clothing item
 * is affordable with coins or gold; false when there is no player or armour is owned.
 */
using UnityEngine;
using System;

public class IGMNoGearOwned : IGMCondition
{
	public IGMNoGearOwned()
	{
	}

	private Boolean DoMyTest()
	{
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();

		if (player != null)
		{
			if (player.IsArmourOwned())
			{
				return false;
			}
			else
			{
				int currentGear = player.GetCurrentGold();
				int currentCoins = player.GetCurrentCoins();

				CustomisationMgr instance = CustomisationMgr.GetFromCustomisationCentral();
				foreach (CustomisationMgr.GearItem item in instance.allClothingItemTypes)
				{
					// A zero price counts as affordable, and ownership of each clothing item is
					// not checked here.
					Boolean canUseCoins = (item.coinPrice >= 0) && (item.coinPrice <= currentCoins);
					Boolean canUseGold = ((item.goldPrice >= 0) && (item.goldPrice <= currentGear));
					if (canUseCoins || canUseGold) 
					{
						return true;
					}
				}
			}
		}

		return false;
	}

	public override void OnFloorComplete()
	{
		BaseDoFloorUpdate(DoMyTest());
	}
}
