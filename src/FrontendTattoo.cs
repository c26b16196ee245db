/*
 * Presents a tattoo gear item, chosen by index from allTattooItemTypes in ApplyItemIndex, as a
 * shop item. Each property reads a field of that item, so none is valid before an index is
 * applied.
 */
using UnityEngine;

public class FrontendTattoo : FrontendItem
{
	private CustomisationMgr.GearItem tattoo;
	
	public override string Sprite
	{
		get
		{
			return tattoo.iconName;
		}
	}
	
	public override string Name
	{
		get
		{
			return tattoo.name;
		}
	}
	
	public int SlotCount
	{
		get
		{
			return tattoo.maxSlots;
		}
	}

	public override string Description
	{
		get
		{
			return tattoo.description;
		}
	}
	
	protected override void ApplyItemIndex( int index )
	{
		tattoo = CustomisationMgr.GetFromCustomisationCentral().allTattooItemTypes[index];
	}
}
