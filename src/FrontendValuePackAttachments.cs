/*
 * Shows the weapon in a value pack together with the summed stats of that pack's attachments.
 * ApplyItemIndex takes the pack from allValuePacks, uses its first weapon, and uses that weapon's
 * upgrade when the first upgrade index is not -1. The base stat properties prefer the upgrade's
 * stats over the weapon type's. Each attachment's stats are added into running totals, which the
 * Attachments* properties return.
 */
using UnityEngine;

public class FrontendValuePackAttachments : FrontendItem
{
	CustomisationMgr.WeaponType weaponType;
	CustomisationMgr.WeaponUpgrade weaponUpgrade;
	private int attachmentsFirePower;
	private int attachmentsMaxClip;
	private int attachmentsCooldown;
	private int attachmentsTagCount;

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
            if( weaponUpgrade != null )
            {
                return weaponUpgrade.stats.maxClip;
            }
            return weaponType.stats.maxClip;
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
	
	public int AttachmentsFirePower
	{
		get { return attachmentsFirePower; }
	}

    public int AttachmentsCooldownSeconds
	{
		get { return attachmentsCooldown; }
	}

    public int AttachmentsMaxClip
	{
		get { return attachmentsMaxClip; }
	}

    public int AttachmentsTagCount
	{
		get { return attachmentsTagCount; }
	}
	
	public override string Sprite
	{
		get
		{
			return weaponType.iconName;
		}
	}
	
	public override string Name
	{
		get
		{
			if( weaponUpgrade != null)
			{
				return weaponUpgrade.localisationKey;
			}
			return weaponType.localisationKey;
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
		CustomisationMgr customisationData = CustomisationMgr.GetFromCustomisationCentral();
		ValuePack valuePack = customisationData.allValuePacks[index];
		weaponType = customisationData.allWeaponTypes[ valuePack.weaponIndices[0] ];
		// A -1 in weaponUpgradeIndices means the base weapon, and weaponUpgrade then stays null.
		if( valuePack.weaponUpgradeIndices[0] != -1 )
		{
			weaponUpgrade = weaponType.upgrades[ valuePack.weaponUpgradeIndices[0] ];
		}
		
		// Loop through the attachments on the weapon
		foreach(int attachmentIndex in valuePack.attachmentIndices) 
		{
			// Attachment indices point into the upgrade's attachment list when an upgrade was
			// chosen, otherwise into the base weapon's. Two attachments with fire power 2 and 3
			// give an AttachmentsFirePower of 5.
			CustomisationMgr.WeaponStats attachmentStats;
			if( weaponUpgrade != null ) { attachmentStats = weaponUpgrade.attachments[ attachmentIndex ].stats; }
			else { attachmentStats = weaponType.attachments[ attachmentIndex ].stats; }
			attachmentsFirePower += attachmentStats.firePower;
			attachmentsCooldown += attachmentStats.cooldownSeconds;
			attachmentsMaxClip += attachmentStats.maxClip;
			attachmentsTagCount += attachmentStats.tagCount;
			
		}
	}
}
