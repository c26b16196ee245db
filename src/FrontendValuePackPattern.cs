/*
 * Shows the first pattern of a value pack's first weapon. ApplyItemIndex reads the pack from
 * allValuePacks. It looks the pattern up in the upgrade's pattern list when the first upgrade
 * index is not -1, and otherwise in the base weapon's list. Sprite and Name read that pattern.
 */
using UnityEngine;

public class FrontendValuePackPattern : FrontendItem
{
	CustomisationMgr.WeaponPattern pattern;
	
	public override string Sprite
	{
		get
		{
			return pattern.buttonSprite;
		}
	}
	
	public override string Name
	{
		get
		{
			return pattern.localisationKey;
		}
	}
	
	protected override void ApplyItemIndex( int index )
	{
		CustomisationMgr customisationData = CustomisationMgr.GetFromCustomisationCentral();
		ValuePack valuePack = customisationData.allValuePacks[index];
		CustomisationMgr.WeaponType weaponType = customisationData.allWeaponTypes[ valuePack.weaponIndices[0] ];
		if( valuePack.weaponUpgradeIndices[0] != -1 )
		{
			CustomisationMgr.WeaponUpgrade weaponUpgrade = weaponType.upgrades[ valuePack.weaponUpgradeIndices[0] ];
			pattern = weaponUpgrade.patterns[ valuePack.patternIndices[ 0 ] ];
		}
		else
		{
			pattern = weaponType.patterns[ valuePack.patternIndices[ 0 ] ];
		}
	}
}
