/*
 * Condition true on floor completion while the player has not made an upgrade purchase; with no
 * persistent player it reports false.
 */
using UnityEngine;
using System;

public class IGMNoRecentUpgradePurchase : IGMCondition
{
	public IGMNoRecentUpgradePurchase()
	{
	}


	//Combines test for Floor
	private Boolean DoMyTest()
	{
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();

		if (player != null)
		{
			Boolean result = !(player.HasMadeUpgradePurchase());
			return result;
		}

		return false;
	}

	public override void OnFloorComplete()
	{
		BaseDoFloorUpdate(DoMyTest());
	}
}
