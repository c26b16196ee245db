using System.Collections.Generic;

/// <summary>
/// Store price tiers per country (tier 1 first), for IAP items that give a PriceTier instead of their own prices.
/// </summary>
public static class DefaultPricingInformation
{
	public static readonly Dictionary<NTCountry, decimal[]> PriceTierTable = new Dictionary<NTCountry, decimal[]>
	{
		{ NTCountry.USA, new decimal[] { 0.99m, 1.99m, 2.99m, 3.99m, 4.99m, 5.99m, 6.99m, 7.99m, 8.99m, 9.99m } },
		{ NTCountry.China, new decimal[] { 6m, 12m, 18m, 25m, 30m, 40m, 45m, 50m, 60m, 68m } },
	};
}
