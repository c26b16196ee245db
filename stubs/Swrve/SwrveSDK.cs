// Stands in for the Swrve analytics SDK (SwrveSDK, SwrveConfig, IapRewards): no network; it keeps the named
// events, user updates and purchases it is given in static lists that a test can read and clear.
using System.Collections.Generic;

namespace Swrve
{
	public class SwrveConfig
	{
		public int NewSessionInterval;
		public int SendQueuedEventsInterval;
		public int MaxBufferChars;
		public bool AutomaticSessionManagement;
		public bool AutomaticallySendQueuedEvents;
		public string AppVersion;
		public string AppStore;
		public string Language;
	}

	public class IapRewards
	{
		public IapRewards(string currency, long amount) { Currency = currency; Amount = amount; }
		public string Currency;
		public long Amount;
	}

	public class SwrveSDK
	{
		public static readonly List<KeyValuePair<string, Dictionary<string, string>>> NamedEvents = new List<KeyValuePair<string, Dictionary<string, string>>>();
		public static readonly List<Dictionary<string, string>> UserUpdates = new List<Dictionary<string, string>>();
		// Purchases, buy-ins, IAPs and currency given, each as one line of text.
		public static readonly List<string> Purchases = new List<string>();

		public string GetDeviceUniqueId() { return "stand-in-device"; }

		public void NamedEvent(string name, Dictionary<string, string> payload)
		{
			NamedEvents.Add(new KeyValuePair<string, Dictionary<string, string>>(name, new Dictionary<string, string>(payload)));
		}

		public void UserUpdate(Dictionary<string, string> attributes) { UserUpdates.Add(new Dictionary<string, string>(attributes)); }

		public void Purchase(string item, string currency, int cost, int quantity) { Purchases.Add(string.Join(" ", "purchase", item, currency, cost, quantity)); }

		public void BuyIn(string rewardCurrency, int rewardAmount, double localCost, string localCurrency, string paymentProvider)
		{
			Purchases.Add(string.Join(" ", "buy_in", rewardCurrency, rewardAmount, localCost, localCurrency, paymentProvider));
		}

		public void IapPlay(int quantity, string productId, double price, string currency, IapRewards rewards, string receipt, string signature)
		{
			Purchases.Add(string.Join(" ", "iap", quantity, productId, price, currency, rewards.Currency, rewards.Amount));
		}

		public void CurrencyGiven(string currency, double amount) { Purchases.Add(string.Join(" ", "currency_given", currency, amount)); }
	}
}
