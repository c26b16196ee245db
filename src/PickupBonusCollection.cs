/*
 * Keeps a list of PickupBonus entries and answers queries over it: sums and counts for one bonus
 * type, removal of a type, and handling of Custom entries. A Custom entry's customAward can start
 * null and be filled later by AssignItemPickup. The slot checks and GetAssignedBonusItems look
 * only at Custom entries that already hold an award. Every method walks the list from the start.
 */
using System.Collections.Generic;

public class PickupBonusCollection
{
	private List<PickupBonus> pickupBonuses = new List <PickupBonus>();
	
	/// <summary>
	/// Adds the awardValue of every entry of the given type and returns 0 when none match; for
	/// example, Cash entries of 10 and 25 give 35.
	/// </summary>
	public int GetTotalBonusType ( PickupBonus.BonusType reqdType )
	{
		var bonusToReturn = 0;

		for ( var idx = 0 ; idx < pickupBonuses.Count ; ++ idx )
		{
			if ( pickupBonuses[idx].awardType == reqdType )
			{
				bonusToReturn = bonusToReturn + pickupBonuses[idx].awardValue;
			}
		}
		return bonusToReturn;
	}
	
	public void AddBonus ( PickupBonus newBonus )
	{
		pickupBonuses.Add (newBonus);
	}

	public void PurgeBonuses( PickupBonus.BonusType reqdType )
	{
		// The index advances only when nothing is removed, because RemoveAt shifts the next entry
		// into the current slot.
		var idx = 0;
		while ( idx < pickupBonuses.Count )
		{
			if ( pickupBonuses[idx].awardType == reqdType )
			{
				pickupBonuses.RemoveAt(idx);
			}
			else
			{
				++idx;
			}
		}
	}
	
	/// <summary>
	/// True when a Custom entry holding an award has the given slot; the result matches
	/// CheckForOwnedBonus.
	/// </summary>
	public bool CustomBonusCheck ( string bonusToCheck )
	{
		for( var idx = 0 ; idx < pickupBonuses.Count ; ++ idx )
		{
			if ( pickupBonuses[idx].awardType == PickupBonus.BonusType.Custom ) {
				if ( pickupBonuses[idx].customAward != null && pickupBonuses[idx].customAward.slot == bonusToCheck )
				{
					return true;
				}
			}
		}

		return false;
	}

	public int GetBonusTypeCount ( PickupBonus.BonusType reqdType )
	{
		var countToReturn = 0;

		foreach ( var item in pickupBonuses )
		{
			if ( item.awardType == reqdType )
			{
				countToReturn++;
			}
		}

		return countToReturn;
	}
	
	/// <summary>
	/// Fills only the first Custom entry without an award. Returns false for a null type or when no
	/// such entry exists.
	/// </summary>
	public bool AssignItemPickup ( CustomisationMgr.ConsumableType pickupType )
	{
		if ( pickupType != null )
		{
			for ( var idx = 0 ; idx < pickupBonuses.Count ; ++ idx )
			{
				if ( pickupBonuses[idx].awardType == PickupBonus.BonusType.Custom )
				{
					if( pickupBonuses[idx].customAward == null )
					{
						pickupBonuses[idx].customAward = pickupType;
						return true;
					}
				}
			}
		}
		return false;
	}
	
	public List<CustomisationMgr.ConsumableType> GetAssignedBonusItems()
	{
		var rList = new List<CustomisationMgr.ConsumableType>();
		
		for ( var idx = 0 ; idx < pickupBonuses.Count ; ++ idx )
		{
			if ( pickupBonuses[idx].awardType == PickupBonus.BonusType.Custom )
			{
				if( pickupBonuses[idx].customAward != null )
				{
					rList.Add ( pickupBonuses[idx].customAward );
				}
			}
		}
		
		return rList;
	}
	
	public bool CheckForOwnedBonus ( string checkSlot )
	{
		for ( var idx = 0 ; idx < pickupBonuses.Count ; ++ idx )
		{
			if ( pickupBonuses[idx].awardType == PickupBonus.BonusType.Custom )
			{
				if ( pickupBonuses[idx].customAward != null )
				{
					if ( pickupBonuses[idx].customAward.slot == checkSlot )
					{
						return true;
					}
				}
			}
		}

		return false;
	}
}
