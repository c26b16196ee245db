/*
 * Condition that is true when the persistent player owns slot weaponLevel of weaponUniqueTag;
 * unlike the other weapon conditions here, it does not check for CustomisationCentral first.
 */
using UnityEngine;

public class IGM_IsWeaponOwned : IGMConditionEvent
{
	public string weaponUniqueTag;
	public int weaponLevel;

	public override bool Evaluate (GameObject owner)
	{
		CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance ();
		return persistentInstance.IsWeaponUpgradeOwned (weaponUniqueTag, weaponLevel);
	}
}
