/*
 * Works out the device's culture and region once and caches them in two static fields, which the
 * properties fill on first read. The country comes from the region's two-letter code through a
 * fixed table.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The device's culture and country (from its current culture; en-US when it names no region), looked up once
/// by DetermineLocale or on first use.
/// </summary>
public static class LocaleManager
{
	/// <summary>
	/// Regions missing from this table give NTCountry.Unknown.
	/// </summary>
	static readonly Dictionary<string, NTCountry> s_IsoCountries = new Dictionary<string, NTCountry>
	{
		{ "US", NTCountry.USA }, { "GB", NTCountry.UK }, { "CN", NTCountry.China }, { "DE", NTCountry.Germany },
		{ "FR", NTCountry.France }, { "IT", NTCountry.Italy }, { "ES", NTCountry.Spain }, { "NL", NTCountry.Netherlands },
		{ "BE", NTCountry.Belgium }, { "AT", NTCountry.Austria }, { "IE", NTCountry.Ireland }, { "PT", NTCountry.Portugal },
		{ "FI", NTCountry.Finland }, { "GR", NTCountry.Greece },
	};

	static CultureInfo s_Culture;
	static RegionInfo s_Region;

	public static void DetermineLocale()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		RegionInfo region = null;
		try
		{
			// A neutral culture such as "fr" has no region, so a specific culture such as "fr-FR"
			// is made first. A name that still gives no region throws ArgumentException, which is
			// caught so the en-US fallback below applies.
			if (culture.IsNeutralCulture) culture = CultureInfo.CreateSpecificCulture(culture.Name);
			region = new RegionInfo(culture.Name);
		}
		catch (ArgumentException) { }
		if (region == null)
		{
			culture = new CultureInfo("en-US");
			region = new RegionInfo("US");
		}
		s_Culture = culture;
		s_Region = region;
	}

	public static CultureInfo CurrentCulture { get { if (s_Culture == null) DetermineLocale(); return s_Culture; } }
	public static RegionInfo CurrentRegion { get { if (s_Region == null) DetermineLocale(); return s_Region; } }
	public static string CurrentCountryISO { get { return CurrentRegion.TwoLetterISORegionName; } }

	public static NTCountry CurrentCountry
	{
		get
		{
			NTCountry country;
			return s_IsoCountries.TryGetValue(CurrentCountryISO, out country) ? country : NTCountry.Unknown;
		}
	}

	public static NTCountry CountryToUseForCurrency { get { return CurrentCountry; } }

	public static bool IsEurozoneCountry(NTCountry country)
	{
		// Depends on the enum order: Germany comes after Eurozone so it counts, and China comes
		// before so it does not.
		return country >= NTCountry.Eurozone;
	}
}
