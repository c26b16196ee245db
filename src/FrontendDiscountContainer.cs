using System.Collections.Generic;

/// <summary>
/// Discounts (fraction off) by item ID, e.g. value packs; 0 when an item has none.
/// </summary>
public class FrontendDiscountContainer
{
	Dictionary<string, float> discounts = new Dictionary<string, float>();

	public void AddDiscount(string id, float discount)
	{
		discounts[id] = discount;
	}

	public float GetDiscountModifier(string id)
	{
		float discount;
		return discounts.TryGetValue(id, out discount) ? discount : 0f;
	}
}
