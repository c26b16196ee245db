/*
 * Condition that is true when the player owns every attachment of the equipped weapon at its
 * current config level, and false when no "CustomisationCentral" object exists. At level 1 the
 * weapon type's base attachments are checked; at higher levels, the attachments of each upgrade
 * whose level equals the config level. Ownership is queried at slot configLevel - 1. With nothing
 * to check, such as no upgrade at that level, the result stays true.
 */
using UnityEngine;

public class IGM_IsEquippedWeaponFullyUpgraded : IGMConditionEvent
{
	public override bool Evaluate(GameObject owner)
	{
		GameObject custCentral = GameObject.Find("CustomisationCentral");
		if(custCentral == null)
		{
			return false;
		}
		
		CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		
		string equipID = persistentInstance.GetEquippedWeaponTag();
		int configLevel = persistentInstance.GetEquippedWeaponConfigLevel();
		
		CustomisationMgr.WeaponType equippedWepType;
		bool requiredRemaining = (true);
		customisationMgr.FindWeaponType(equipID, out equippedWepType);
		// For example, config level 3 checks the attachments of the level-3 upgrades against
		// ownership slot 2.
		if(configLevel == 1)
		{
			foreach(CustomisationMgr.WeaponAttachment att in equippedWepType.attachments)
			{
				if(!persistentInstance.IsWeaponAttachmentOwned(equipID, configLevel - 1, att.uniqueTag))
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
				if(upgradeLevel != configLevel)
				{
					continue;
				}
				foreach(CustomisationMgr.WeaponAttachment att in upg.attachments)
				{
					if(!persistentInstance.IsWeaponAttachmentOwned(equipID, configLevel - 1, att.uniqueTag))
					{
						requiredRemaining = false;
					}
				}
			}
		}
		
		return requiredRemaining;
	}
}
