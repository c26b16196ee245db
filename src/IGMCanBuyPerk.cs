using UnityEngine;
using System;

/// <summary>
/// Condition true when a MaxLives consumable outside the one-shot shop is affordable and may be
/// bought.
/// </summary>
public class IGMCanBuyPerk : IGMCondition
{
	public IGMCanBuyPerk()
	{
	}

	public override void OnFloorComplete()
	{
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		int currentGold = player.GetCurrentGold();
		int currentCoins = player.GetCurrentCoins();

		CustomisationMgr instance = CustomisationMgr.GetFromCustomisationCentral();
		foreach (CustomisationMgr.ConsumableGroup group in instance.allConsumableGroups)
		{
			if (group.effect != CustomisationPlayer.ConsumableEffect.MaxLives)
			{
				continue;
			}
			foreach (CustomisationMgr.ConsumableType item in group.consumables)
			{
				// Items sold in the one-shot shop are skipped, since a player can buy only one per
				// run.
				if (item.IsAvailableForShop(CustomisationMgr.ConsumableType.Shop.OneShot))
				{
					//This item is only avaliable in oneshot shop,
					//this IGM trigger is only for theoretically
					//since players can only buy 1 oneshot per run
					continue;
				}

				Boolean canUseGold = (item.coinPrice >= 0) && (item.coinPrice <= currentCoins) ||
				((item.goldPrice >= 0) && (item.goldPrice <= currentGold));
				if (canUseGold)
				{
					// Affordability alone is not enough; the player must also be allowed to buy
					// the item.
					if (player.CanItemBeBought(group.effect, item))
					{
						BaseDoFloorUpdate(true);
						return;
					}
				}
			}
		}
		BaseDoFloorUpdate(false);
	}
}
