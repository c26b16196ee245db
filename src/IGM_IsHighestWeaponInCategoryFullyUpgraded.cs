/*
 * Condition that finds the player's current level in weaponCategory from owned upgrade slots and
 * is true when every attachment at that level is owned. It is false without a
 * "CustomisationCentral" object or when no level of the category is owned. The attachment check
 * works the same way as the equipped-weapon condition.
 */
using UnityEngine;

public class IGM_IsHighestWeaponInCategoryFullyUpgraded : IGMConditionEvent
{
	public string weaponCategory;

	public override bool Evaluate (GameObject owner)
	{
		GameObject custCentral = GameObject.Find("CustomisationCentral");
		if(custCentral == null)
		{
			return false;
		}
		
		CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		
		// -1 means no level owned; requiredRemaining then starts false and no upgrade has level
		// -1, so the result is false.
		int currentLevel = -1;
		
		CustomisationMgr.WeaponType equippedWepType;
		customisationMgr.FindWeaponType(weaponCategory, out equippedWepType);
		// Owning slot 0 means level 1; each owned upgrade of level L (slot L - 1) then sets the
		// level to L, so the last owned one in list order wins. With slots 0, 1 and 2 owned and
		// upgrades at levels 2 and 3, the level goes 1, 2, 3.
		if(persistentInstance.IsWeaponUpgradeOwned(weaponCategory, 0))
		{
			currentLevel = 1;
		}
		
		foreach(CustomisationMgr.WeaponUpgrade upg in equippedWepType.upgrades)
		{
			int upgradeLevel = upg.level;
			if(persistentInstance.IsWeaponUpgradeOwned(weaponCategory, upgradeLevel - 1))
			{
				currentLevel = upgradeLevel;
			}
		}
		
		bool requiredRemaining = (currentLevel != -1);
		if(currentLevel == 1)
		{
			foreach(CustomisationMgr.WeaponAttachment att in equippedWepType.attachments)
			{
				if(!persistentInstance.IsWeaponAttachmentOwned(weaponCategory, currentLevel - 1, att.uniqueTag))
				{
					requiredRemaining = false;
				}
			}
		}
		else
		{
			foreach(CustomisationMgr.WeaponUpgrade upg in equippedWepType.upgrades)
			{
				int upgradeLevel = upg.level;
				if(upgradeLevel != currentLevel)
				{
					continue;
				}
				foreach(CustomisationMgr.WeaponAttachment att in upg.attachments)
				{
					if(!persistentInstance.IsWeaponAttachmentOwned(weaponCategory, currentLevel - 1, att.uniqueTag))
					{
						requiredRemaining = false;
					}
				}
			}
		}
		
		return requiredRemaining;
	}
}
