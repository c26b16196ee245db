using System;
using UnityEngine;

/// <summary>
/// A shop entry picked by its index in the catalogue list of its kind (itemIndex, applied at Start).
/// The base item shows a name and picture but sells nothing: a kind that can be bought overrides
/// IsPurchasable, the prices and Buy.
/// </summary>
public abstract class FrontendItem : MonoBehaviour
{
	public const int CURRENCY_COINS = 0;
	public const int CURRENCY_GOLD = 1;
	public const int CURRENCY_REALMONEY = 2;

	public int itemIndex = 0;

	public abstract string Sprite { get; }
	public abstract string Name { get; }
	public virtual string Description { get { return string.Empty; } }

	public virtual bool IsPurchasable { get { return false; } }
	public virtual float Price { get { return 0f; } }
	public virtual float OriginalPrice { get { return Price; } }
	public virtual float StarPrice { get { return 0f; } }
	public virtual bool StarLocked { get { return false; } }
	public virtual bool HasDiscount { get { return false; } }
	public virtual float Discount { get { return 0f; } }
	public virtual int TypeOfCurrency { get { return CURRENCY_COINS; } }

	public virtual string OriginalPriceString { get { return PriceString(OriginalPrice); } }
	public virtual string DiscountPriceString { get { return PriceString(Price); } }

	public virtual string GetSwriveID()
	{
		return string.Empty;
	}

	public virtual bool Buy()
	{
		return false;
	}

	protected abstract void ApplyItemIndex(int index);

	void Start()
	{
		ApplyItemIndex(itemIndex);
	}

	string PriceString(float price)
	{
		switch (TypeOfCurrency)
		{
		case CURRENCY_COINS:
			return "[FFFFFF]{[-][D8D4D5]" + String.Format("{0:n0}", price) + "[-]";
		case CURRENCY_GOLD:
			return "[FFFFFF]^[-][FBC321]" + String.Format("{0:n0}", price) + "[-]";
		default:
			return string.Empty;
		}
	}
}
