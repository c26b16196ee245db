using System;

/// <summary>
/// A service that analytics events are sent to.
/// </summary>
public interface IAnalyticsSolutionProvider : IDisposable
{
	/// <summary>
	/// Gets the name of the provider.
	/// </summary>
	string Name { get; }

	/// <summary>
	/// Gets a value indicating whether submissions need receipt validation.
	/// </summary>
	bool ShouldSubmitWithReceiptValidation { get; }

	/// <summary>
	/// Submits an event made of the given values.
	/// </summary>
	/// <param name="values">Values.</param>
	void SubmitEvent(params string[] values);

	/// <summary>
	/// Submits an event of the given tier made of the given values.
	/// </summary>
	/// <param name="tier">Tier.</param>
	/// <param name="values">Values.</param>
	void SubmitEvent(AnalyticsSubmitter.StatTier tier, params string[] values);

	/// <summary>
	/// Submits the given event.
	/// </summary>
	/// <param name="analyticsEvent">Event.</param>
	void SubmitEvent(IAnalyticsEvent analyticsEvent);

	/// <summary>
	/// Submits an event that updates the user.
	/// </summary>
	/// <param name="analyticsEvent">Event.</param>
	void SubmitUserUpdateEvent(IAnalyticsEvent analyticsEvent);

	/// <summary>
	/// Submits currency that was spent.
	/// </summary>
	void SubmitCurrencySpend(string item, string currency, int cost, int quantity);

	/// <summary>
	/// Submits currency that was bought.
	/// </summary>
	void SubmitCurrencyBuy(string paymentProvider, string productId, string rewardCurrency, int rewardAmount, string localCurrency, double localCost, string storeReceipt, string storeSignature);

	/// <summary>
	/// Submits currency that was earned.
	/// </summary>
	void SubmitCurrencyEarned(string currency, int amount);

	/// <summary>
	/// Called when a session is starting.
	/// </summary>
	void OnSessionStarting();

	/// <summary>
	/// Called when a session is ending.
	/// </summary>
	void OnSessionEnding();

	/// <summary>
	/// Returns the JSON for a named event.
	/// </summary>
	/// <param name="analyticsEvent">Event.</param>
	string GetNamedEventJson(AnalyticsEvent analyticsEvent);
}
