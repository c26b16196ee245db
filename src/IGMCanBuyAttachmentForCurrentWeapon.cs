/*
 * Condition that is true when some attachment for the equipped weapon's current upgrade tier is
 * unowned and affordable with coins or gold. Floor completion and weapons menu entry both pass the
 * result through the weapons-menu entry update, so the floor streak counter and downtime are not
 * advanced.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class IGMCanBuyAttachmentForCurrentWeapon : IGMCondition
{
	public IGMCanBuyAttachmentForCurrentWeapon()
	{
	}

	private Boolean IsCanBuyAttachmentForCurrentWeapon()
	{

		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		//customisation can be null in end screens
		if (player != null)
		{
			String weaponId = player.GetEquippedWeaponTag();

			if (weaponId != String.Empty)
			{
				int weaponLevel = player.GetEquippedWeaponLevel();

				CustomisationMgr.WeaponType wType = player.GetEquippedWeaponResource();
				// Level 0 means the base weapon; level n reads upgrades[n-1], so level 2 uses
				// upgrades[1].level as the tier key for ownership checks.
				int upgradeWeaponLevel = ((weaponLevel == 0) ? 0 :
				wType.upgrades[weaponLevel - 1].level);

				List<CustomisationMgr.WeaponAttachment> wAttachments =
				(weaponLevel == 0) ? wType.attachments :
				wType.upgrades[weaponLevel - 1].attachments;

				int currentGold = player.GetCurrentGold();
				int currentCoins = player.GetCurrentCoins();

				foreach (CustomisationMgr.WeaponAttachment wAttachment in wAttachments)
				{
					if (player.IsWeaponAttachmentOwned(weaponId, upgradeWeaponLevel, wAttachment.uniqueTag) == false)
					{
						// A price of 0 or less counts as not sold in that currency, so only a
						// positive price can make an item affordable.
						Boolean canAffordGold = (wAttachment.goldPrice > 0 && wAttachment.goldPrice <= currentGold);
						Boolean canAffordCoins = (wAttachment.coinPrice > 0 && wAttachment.coinPrice <= currentCoins);
						if (canAffordCoins || canAffordGold)
						{
							//We can at least buy 1 third party item for
							//the currently equippped weapon
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	public override void OnFloorComplete()
	{
		BaseDoWeaponsMenuEntryUpdate(IsCanBuyAttachmentForCurrentWeapon());
	}

	public override void OnWeaponsMenuEntry()
	{
		BaseDoWeaponsMenuEntryUpdate(IsCanBuyAttachmentForCurrentWeapon());
	}
}
