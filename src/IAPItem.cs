/*
 * Defines the serialized data of a purchasable pack: units granted, bonus amount, currency type,
 * per-country prices and per-store product IDs. IAPItem is a ScriptableObject asset. ProductID,
 * the display strings and TryGetPrice are all derived from these fields. FriendlyAmount prefers a
 * price string set from the store over the locally configured price. Price lookup tries a country
 * entry, then a shared Eurozone entry, then a price-tier table.
 */
using System.Linq;
using System;
using UnityEngine;

[Serializable]
public class RealMoneyValue
{
	public NTCountry Country;
	public float Amount; // decimal values cannot be serialized properly using unity's built-in system (they end up getting set to 0)
}

[Serializable]
public class IAPProductIDString
{
	public string NinjaAppleProductID;
	public string ZalrizoAppleProductID;
	public string ZalrizoSamsungProductID;
	public string NinjaAndroidGooglePlayProductID;
	public string Zalrizo_GooglePlay_AJA_ProductID;
	public string Zalrizo_GooglePlay_ROW_ProductID;
	public string Zalrizo_Amazon_AJA_ProductID;
	public string Zalrizo_Amazon_ROW_ProductID;
	public string UnityUniquePayID;

	/// <summary>
	/// ProductID comes from UnityUniquePayID alone.
	/// </summary>
	public string GetString ()
	{
		return UnityUniquePayID;
	}

}
public class IAPItem : ScriptableObject
{
	public IAPCurrencyType Currency;

	public int Units;
	public int addMoney;

	// localisation key for item name.
	public string FriendlyNameLocalisationKey;

	// the price tier on iTunes if applicable.
	public int PriceTier;
	//金币的价格
	public int UnityCostGoldPrice;

	// prices per country.
	public RealMoneyValue[] Prices;

	/// <summary>
	/// Raised by the FriendlyAmount setter with the new string.
	/// </summary>
	public event Action<string> FriendlyAmountChanged;

	// product ids for all platforms.
	public IAPProductIDString ProductIDStrings;

	// Swrve IDs.
	public string SwrveID;
	
	public void ApplyABTest()
	{
		// only modify units.
		this.UpdateABTestItem(ref this.Units);
	}
	
	/// <summary>
	/// Scales the value by the A/B modifier when one is set, rounding through RoundIt; for example,
	/// 100 units with a modifier of 1.5 becomes 150. Returns false and leaves the value unchanged
	/// otherwise. Calling ApplyABTest twice applies the modifier twice.
	/// </summary>
	private bool UpdateABTestItem (ref int price)
	{
		if( SwrveAnalyticsProvider.AbTestContainer.CurrencyPurchaseModifier.HasValue )
		{
			double result = (double)price;
			result *= SwrveAnalyticsProvider.AbTestContainer.CurrencyPurchaseModifier.Value;
			price = (int)SwrveAnalyticsProvider.RoundIt (result);
			return true;
		}
		return false;
	}

	public string FriendlyName
	{
		get
		{
			return Localization.instance.Get(this.FriendlyNameLocalisationKey);
		}
	}

	// friendly amount refers to a string you can append to anything like an icon to make it work both on the currency menu
	// AND the dragon hoard, while being localisation friendly.
	private string friendlyAmount;

	/// <summary>
	/// A non-empty stored string wins. Otherwise the text is built from TryGetPrice, with a ^
	/// prefix for Cash or a 元 suffix for other currencies, and ??? when no price is found.
	/// </summary>
	public string FriendlyAmount
	{
		get
		{
			if(!string.IsNullOrEmpty(this.friendlyAmount))
			{
				return this.friendlyAmount;
			}

			decimal actualPrice;
			if (this.TryGetPrice (out actualPrice))
			{
				if (this.Currency == IAPCurrencyType.Cash)
					return "^ " + actualPrice;
				else
					return string.Empty + actualPrice + " 元 ";
			}
			return "???";
		}
		// Setting an empty string makes the getter fall back to the computed price, but the event
		// is still raised.
		set
		{
			this.friendlyAmount = value;
			if(this.FriendlyAmountChanged != null)
			{
				this.FriendlyAmountChanged(value);
			}
		}
	}

	public string ProductID
	{
		get
		{
			return ProductIDStrings.GetString();
		}
	}
	
	/// <summary>
	/// Bracketed tags are inline color markup. Units are formatted with group separators, e.g.
	/// 12000 as 12,000 under an English culture. Tickets use localized text with a separate key for
	/// exactly one, and any other currency type throws.
	/// </summary>
	public string FriendlyDescription
	{
		get
		{
			string amount = string.Format("{0:n0}",this.Units);
			switch(Currency)
			{
			case IAPCurrencyType.Cash:
				return "[FFFFFF]{[-][D8D4D5]" + amount;
			case IAPCurrencyType.Gold:
				return "[FFFFFF]^[-][FBC321]" + amount;
			case IAPCurrencyType.Ticket:
				if(this.Units == 1)
				{
					
					return Localization.instance.Get("OneTicket");
				}
				else
				{
					return string.Format(Localization.instance.Get("NTickets"), this.Units);
				}
			default:
				throw new Exception("Unhandled currency type");
			}
		}
	}

	/// <summary>
	/// Uses the same markup as FriendlyDescription. addMoney above 0 appends the bonus, and iffirst
	/// wraps the amount and appends x2; for example, Units 100 and addMoney 20 on a first purchase
	/// give (100 +20) x2 after the color prefix.
	/// </summary>
	public string FriendlyDescriptionPaysuccess(bool iffirst = false)
	{
		string amount = string.Format("{0:n0}",this.Units);

		switch(Currency)
		{
		case IAPCurrencyType.Cash:
			if(this.addMoney >0)
			{
				if(iffirst)
				{
					//首冲大礼包  首次购买！
					return "[FFFFFF]{[-][D8D4D5]"+"(" + amount + " +" + this.addMoney+") x2";
				}
				return "[FFFFFF]{[-][D8D4D5]" + amount + " +"+addMoney;
			}
			if(iffirst)
			{
				return "[FFFFFF]{[-][D8D4D5]"+"( " + amount + " ) x2";
			}
			return "[FFFFFF]{[-][D8D4D5]" + amount;
		case IAPCurrencyType.Gold:
			if(this.addMoney >0)
			{
				if(iffirst)
				{
					//首冲大礼包
					return "[FFFFFF]^[-][FBC321]"+"(" + amount + " +" + this.addMoney+") x2";
				}
				return "[FFFFFF]^[-][FBC321]" + amount + " +"+addMoney;
			}
			if(iffirst)
			{
				return "[FFFFFF]^[-][FBC321]"+"( " + amount + " ) x2";
			}
			
			return "[FFFFFF]^[-][FBC321]" + amount;
		case IAPCurrencyType.Ticket:
			if(this.Units == 1)
			{
				return Localization.instance.Get("OneTicket");
			}
			else
			{
				return string.Format(Localization.instance.Get("NTickets"), this.Units);
			}
		default:
			throw new Exception("Unhandled currency type");
		}
	}
	/// <summary>
	/// Tries USA only when the locale lookup fails; result holds -1 when both fail.
	/// </summary>
	public bool TryGetPrice(out decimal result)
	{
		if(TryGetPriceForCountry(LocaleManager.CountryToUseForCurrency, out result))
		{
			return true;
		}
		
		if(TryGetPriceForCountry(NTCountry.USA, out result))
		{
			return true;
		}
		
		return false;
	}

	public bool TryGetPriceForCountry(NTCountry country, out decimal result)
	{
		country = NTCountry.China;
		bool isEurozone = LocaleManager.IsEurozoneCountry(country);

		RealMoneyValue value = this.Prices.FirstOrDefault(x => x.Country == country);
		
		// A Eurozone country without its own entry uses the shared Eurozone entry.
		if(value == null && isEurozone)
		{
			value = this.Prices.FirstOrDefault(x => x.Country == NTCountry.Eurozone);
		}
		
		if(value != null)
		{
			// Prices are stored as float for serialization, so the amount is cast to decimal here.
			result = (decimal)value.Amount;
			return true;
		}
		
		// PriceTier is 1-based: tier 3 reads index 2 of the table. A tier of 0 or one beyond the
		// table length falls through to failure with -1.
		if(this.PriceTier > 0)
		{
			decimal[] pricingTiersForCountry;
			if(DefaultPricingInformation.PriceTierTable.TryGetValue(country, out pricingTiersForCountry) ||
			   (isEurozone && DefaultPricingInformation.PriceTierTable.TryGetValue(NTCountry.Eurozone, out pricingTiersForCountry)))
			{
				if((this.PriceTier - 1) < pricingTiersForCountry.Length)
				{
					result = pricingTiersForCountry[this.PriceTier - 1];
					return true;
				}
			}
		}
		
		result = -1;
		return false;
	}

	/// <summary>
	/// Returns only IAPItem assets that are already loaded.
	/// </summary>
	public static IAPItem[] FindIapsInUse()
	{
		return Resources.FindObjectsOfTypeAll(typeof(IAPItem)).OfType<IAPItem>().ToArray();
	}

	public static string[] FindExpectedProductIDs()
	{
		return FindIapsInUse().Select(x => x.ProductID).ToArray();
	}
}
