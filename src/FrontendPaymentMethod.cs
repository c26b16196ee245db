/*
 * The currency a shop button charges in.
 */
namespace Frontend
{
	public enum PaymentMethod
	{
		Coins,
		Gold,
		Stars
	}
}
