/*
 * Keeps a list of perk discounts in the order they were added. Each lookup returns the first entry
 * whose perkID is empty, which applies to every perk, or equals the type's uniqueTag. An earlier
 * entry therefore overrides any later one.
 */
using System.Collections.Generic;

public class FrontendPerkDiscountContainer
{
	public class Discount
	{
		public string perkID;
		public float discount;
	}

	List<Discount> discounts = new List<Discount>();

	public void AddDiscount( string perkID, float discount )
	{
		Discount newDiscount = new Discount();
		newDiscount.perkID = perkID;
		newDiscount.discount = discount;
		discounts.Add( newDiscount );
	}

	public void ClearDiscounts()
	{
		discounts.Clear();
	}

	public bool HasDiscounts()
	{
		return discounts.Count > 0;
	}

	public bool HasDiscount( CustomisationMgr.ConsumableType type )
	{
		foreach( Discount d in discounts )
		{
			// catch all (empty) or specific.
			if( d.perkID == string.Empty || d.perkID == type.uniqueTag )
			{
				return true;
			}
		}

		return false;
	}

	public float GetDiscountModifier( CustomisationMgr.ConsumableType type )
	{
		foreach( Discount d in discounts )
		{
			// catch all (empty) or specific.
			if( d.perkID == string.Empty || d.perkID == type.uniqueTag )
			{
				return d.discount;
			}
		}

		// A modifier of 0 means no entry matched.
		return 0f;
	}
}
