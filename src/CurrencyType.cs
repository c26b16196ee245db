/// <summary>
/// The kind of currency something is priced in.
/// </summary>
public enum CurrencyType
{
	/// <summary>
	/// Soft currency.
	/// </summary>
	Cash = 0,

	/// <summary>
	/// Premium currency.
	/// </summary>
	Gold = 1,

	/// <summary>
	/// Real money.
	/// </summary>
	Real = 2,

	/// <summary>
	/// No currency.
	/// </summary>
	None = 3
}
