/// <summary>
/// How an IAPItem is paid, read from its IAPCurrencyType value: coin packs (Cash, 0) are bought with
/// gold on the spot; anything else goes through the store.
/// </summary>
public enum GoldPurchase
{
	GoldPurchaseRealtime = 0
}
