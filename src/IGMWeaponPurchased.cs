/*
 * Condition checked only on main menu entry, true when the player has made a weapon purchase;
 * false if no persistent player exists.
 */
using UnityEngine;
using System;

public class IGMWeaponPurchased : IGMCondition
{
	public IGMWeaponPurchased()
	{
	}


	//Combines test for Floor
	private Boolean DoMyTest()
	{
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();

		if (player != null)
		{
			Boolean result = player.HasMadeWeaponPurchase();
			return result;
		}

		return false;
	}

	public override void OnMainMenuEntry()
	{
		BaseDoMainMenuEntryUpdate(DoMyTest());
	}
}
