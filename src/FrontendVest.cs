/*
 * Presents a clothing gear item, chosen by index from allClothingItemTypes, as a shop item. It
 * exposes the item's shield, durability, star price and display fields, all read from that item
 * once an index is applied.
 */
using UnityEngine;

public class FrontendVest : FrontendItem
{
	private CustomisationMgr.GearItem vest;

	public int MaxShield
	{
		get { return vest.shieldProtection; }
	}

    public int Durability
	{
		get { return vest.durability; }
	}
	
	public override bool IsPurchasable
	{
		get
		{
			return CustomisationPlayer.GetPersistentInstance().IsGearOwned(vest.uniqueTag, CustomisationPlayer.GearType.Clothing);
		}
	}
	
	public override string Sprite
	{
		get
		{
			return vest.iconName;
		}
	}
	
	public override string Name
	{
		get
		{
            return vest.localisationKey;
		}
	}

	public override string Description
	{
		get
		{
			return vest.description;
		}
	}

	public override float StarPrice
	{
		get
		{
			return vest.starPrice;
		}
	}
	
	protected override void ApplyItemIndex( int index )
	{
		vest = CustomisationMgr.GetFromCustomisationCentral().allClothingItemTypes[index];
	}
}
