/// <summary>
/// The currency an in-app purchase grants.
/// </summary>
public enum IAPCurrencyType
{
	/// <summary>
	/// Cash and Gold share their integers with CurrencyType, but 2 is Ticket here and Real there.
	/// </summary>
	Cash = 0,
	Gold = 1,
	Ticket = 2
}
