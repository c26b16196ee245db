/*
 * Condition true on floor completion when the shotgun is unowned, its weapon type is found, and
 * its gold or coin price is non-negative and within the player's balance.
 */
using UnityEngine;
using System;

public class IGMCanBuyShotgun : IGMCondition
{
	public IGMCanBuyShotgun()
	{
	}

	public override void OnFloorComplete()
	{
		Boolean result = false;
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		if (!player.IsWeaponOwned("Shotgun"))
		{
			CustomisationMgr.WeaponType weapon;
			if (CustomisationMgr.GetFromCustomisationCentral().FindWeaponType("Shotgun", out weapon))
			{
				result = ((weapon.goldPrice >= 0) && (weapon.goldPrice <= player.GetCurrentGold())) || ((weapon.coinPrice >= 0) && (weapon.coinPrice <= player.GetCurrentCoins()));
			}
		}
		BaseDoFloorUpdate(result);
	}
}
