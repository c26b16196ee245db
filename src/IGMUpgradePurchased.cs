/*
 * Condition checked only on main menu entry, true when the player has made an upgrade purchase;
 * false if no persistent player exists.
 */
using UnityEngine;
using System;

public class IGMUpgradePurchased : IGMCondition
{
	public IGMUpgradePurchased()
	{
	}


	//Combines test for Floor
	private Boolean DoMyTest()
	{
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();

		if (player != null)
		{
			Boolean result = (player.HasMadeUpgradePurchase());
			return result;
		}

		return false;
	}

	public override void OnMainMenuEntry()
	{
		BaseDoMainMenuEntryUpdate(DoMyTest());
	}
}
