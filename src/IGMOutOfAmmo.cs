/*
 * Condition true on floor completion when the player's equipped weapon reports no ammo left.
 */
using UnityEngine;
using System;

public class IGMOutOfAmmo : IGMCondition
{
	public IGMOutOfAmmo()
	{
	}

	public override void OnFloorComplete()
	{
		Boolean hasEquippedAmmo = !(CustomisationPlayer.GetPersistentInstance().HasEquippedWeaponAmmo());
		BaseDoFloorUpdate(hasEquippedAmmo);
	}
}
