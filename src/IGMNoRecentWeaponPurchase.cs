/*
 * Condition true on floor completion while the player has not made a weapon purchase; with no
 * persistent player it reports false.
 */
using UnityEngine;
using System;

public class IGMNoRecentWeaponPurchase : IGMCondition
{
	public IGMNoRecentWeaponPurchase()
	{
	}


	//Combines test for Floor
	private Boolean DoMyTest()
	{
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();

		if (player != null)
		{
			Boolean result = !player.HasMadeWeaponPurchase();
			return result;
		}

		return false;
	}

	public override void OnFloorComplete()
	{
		BaseDoFloorUpdate(DoMyTest());
	}
}
