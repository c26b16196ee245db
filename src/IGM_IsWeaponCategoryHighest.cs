/*
 * Condition that is true unless the player owns any level of a weapon type whose category priority
 * is higher than that of weaponCategory. It is false without a "CustomisationCentral" object.
 * Priorities come from GetWeaponCategoryPriority, where tags it does not list get 0.
 */
using UnityEngine;

public class IGM_IsWeaponCategoryHighest : IGMConditionEvent
{
	public string weaponCategory;

	public override bool Evaluate (GameObject owner)
	{
		GameObject custCentral = GameObject.Find("CustomisationCentral");
		if(custCentral == null)
		{
			return false;
		}
		
		CustomisationMgr cam = CustomisationMgr.GetFromCustomisationCentral();
		CustomisationPlayer customisationPlayer = CustomisationPlayer.GetPersistentInstance();
		var allWeapons = cam.allWeaponTypes;
		
		bool higherCategoryOwned = false;
		int thisCategoryPriority = 0;
		foreach (var weaponType in allWeapons)
		{
			int ownedCount = 0;
			// The base level plus one slot per upgrade: a type with 2 upgrades checks slots 0, 1
			// and 2.
			int upgradeCount = weaponType.upgrades.Count + 1;
			for(int index = 0; index < upgradeCount; index++)
			{
				if(customisationPlayer.IsWeaponUpgradeOwned(weaponType.uniqueTag, index))
				{
					ownedCount++;
				}
			}
			thisCategoryPriority = GetWeaponCategoryPriority(weaponCategory);
			if(ownedCount > 0 && thisCategoryPriority < GetWeaponCategoryPriority(weaponType.uniqueTag))
			{
				higherCategoryOwned = true;
			}
		}

		return !higherCategoryOwned;
	}

	/// <summary>
	/// Tags must match exactly, case included. RPG (5) ranks above MINIGUN (4), and any tag not
	/// listed gets 0, so an unlisted weaponCategory is outranked by any owned listed weapon.
	/// </summary>
	private int GetWeaponCategoryPriority(string category)
	{
		switch(category)
		{
			case "Pistol":
				return 1;
			case "Shotgun":
				return 2;
			case "ASSAULT_RIFLE":
				return 3;
			case "RPG":
				return 5;
			case "MINIGUN":
				return 4;
			default:
				return 0;
		}
	}
}
