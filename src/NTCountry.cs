// The countries that prices are kept for (IAPItem's RealMoneyValue). Eurozone and every country after it pay in euros.
public enum NTCountry
{
	Unknown,
	USA,
	UK,
	China,
	Eurozone,
	Germany,
	France,
	Italy,
	Spain,
	Netherlands,
	Belgium,
	Austria,
	Ireland,
	Portugal,
	Finland,
	Greece,
}
