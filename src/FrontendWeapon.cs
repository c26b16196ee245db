/*
 * Presents a weapon type, chosen by index from allWeaponTypes, as a shop item, with an optional
 * upgrade set through weaponUpgradeIndex. Each stat reads the upgrade when one is set and the base
 * weapon otherwise. MaxClip also adds the player's ammo pool modifier.
 */
using UnityEngine;

public class FrontendWeapon : FrontendItem
{
	CustomisationMgr.WeaponType weaponType;
	CustomisationMgr.WeaponUpgrade weaponUpgrade;
	
    #region Non-updated stats for weapon/weaponUpgrade

	/// <summary>
	/// Write-only and indexes weaponType.upgrades, so ApplyItemIndex must run first. Assigning -1
	/// returns the item to the base weapon.
	/// </summary>
	public int weaponUpgradeIndex
	{
		set
		{
			if( value != -1 )
			{
				weaponUpgrade = weaponType.upgrades[ value ];
			}
			else
			{
				weaponUpgrade = null;
			}
		}
	}

    #endregion

	#region Returns the default weapon stats from the 'weaponType' or 'weaponUpgrade' 
	
	public int FirePower
    {
        get
        {
            if( weaponUpgrade != null )
            {
                return weaponUpgrade.stats.firePower;
            }
            return weaponType.stats.firePower;
        }
    }

    public int CooldownSeconds
    {
        get
        {
            if( weaponUpgrade != null )
            {
                return weaponUpgrade.stats.cooldownSeconds;
            }
            return weaponType.stats.cooldownSeconds;
        }
    }

    public int MaxClip
    {
        get
        {
			// Clip size is the upgrade's or base weapon's maxClip plus the player's ammo pool
			// modifier; maxClip 30 with modifier 5 shows 35. No other stat gets a modifier.
			CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
            if( weaponUpgrade != null )
            {
				int clipSize = weaponUpgrade.stats.maxClip;
				clipSize += player.GetAmmoPoolModifier();
                return clipSize;
            }
			int clipSize2 = weaponType.stats.maxClip;
			clipSize2 += player.GetAmmoPoolModifier();
            return clipSize2;
        }
    }

    public int TagCount
    {
        get
        {
            if( weaponUpgrade != null )
            {
                return weaponUpgrade.stats.tagCount;
            }
            return weaponType.stats.tagCount;
        }
    }
	
	#endregion
	
	public override string Sprite
	{
		get
		{
			return weaponType.iconName;
		}
	}
    /// <summary>
    /// This icon and UnityAddTextName read separate weapon-type fields and ignore any upgrade.
    /// </summary>
    public string UnityAddSpriteIcon
    {
        get
        {
            return weaponType.UnityIconName;
        }
    }

	public override string Name
	{
		get
		{
            if ( weaponUpgrade != null )
            {
                return weaponUpgrade.localisationKey;
            }
			return weaponType.localisationKey;
		}
	}
    public string  UnityAddTextName
    {
        get
        {
            return weaponType.UnityPacksText;
        }
    }

	public override string Description
	{
		get
		{
			return "There is currently no descriptions for weapons";
		}
	}
	
	protected override void ApplyItemIndex( int index )
	{
		weaponType = CustomisationMgr.GetFromCustomisationCentral().allWeaponTypes[index];
	}
}
