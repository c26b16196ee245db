/*
 * Condition true on floor completion when some unowned tattoo is affordable and the highest vanity
 * tier among unowned tattoos exceeds the highest tier among owned ones.
 */
using UnityEngine;
using System;

public class IGMCanBuyTattoo : IGMCondition
{
	public IGMCanBuyTattoo()
	{
	}


	public Boolean DoMyTest()
	{
		// Both maxima start at int.MinValue, so owning no tattoos lets any unowned tier pass;
		// owned tier 2 with unowned tiers 1 and 3 gives 3 > 2, true. The affordable tattoo need
		// not be the one with the highest tier.
		int highestVanityOwned = int.MinValue;
		int highestVanityExistent = int.MinValue;
		Boolean result = false;
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		int currentGold = player.GetCurrentGold();
		int currentCoins = player.GetCurrentCoins();

		CustomisationMgr instance = CustomisationMgr.GetFromCustomisationCentral();
		foreach (CustomisationMgr.GearItem item in instance.allTattooItemTypes)
		{
			if (player.IsGearOwned(item.uniqueTag, CustomisationPlayer.GearType.Tattoos))
			{
				highestVanityOwned = Mathf.Max(highestVanityOwned, item.vanityTier);
			}
			else
			{
				highestVanityExistent = Mathf.Max(highestVanityExistent, item.vanityTier);

				Boolean canUseGold = ((item.coinPrice >= 0) && (item.coinPrice <= currentCoins)) || ((item.goldPrice >= 0) && (item.goldPrice <= currentGold));
				if (canUseGold)
				{
					result = true;
				}
			}
		}
		return result && (highestVanityExistent > highestVanityOwned);
	}

	public override void OnFloorComplete()
	{
		BaseDoFloorUpdate(DoMyTest());
	}
}
