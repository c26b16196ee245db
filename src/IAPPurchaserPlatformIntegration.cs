using System;

/// <summary>
/// Platform specific handling of in-app purchases.
/// </summary>
public interface IAPPurchaserPlatformIntegration : IDisposable
{
	/// <summary>
	/// Raised when a purchase request has completed.
	/// </summary>
	event Action<string, bool, string, bool> PurchaseRequestComplete;

	/// <summary>
	/// Receives the result of a payment from the native side.
	/// </summary>
	/// <param name="result">Whether the payment succeeded.</param>
	/// <param name="iffrist">Whether this was the first purchase.</param>
	/// <param name="values">Values returned with the payment.</param>
	void UnityPayResult(bool result, bool iffrist, string values);

	/// <summary>
	/// Starts a purchase of the given item.
	/// </summary>
	/// <returns><c>true</c> if the request was started.</returns>
	/// <param name="item">Item to purchase.</param>
	bool StartPurchaseRequest(IAPItem item);

	/// <summary>
	/// Requests the product list from the store and updates the items.
	/// </summary>
	/// <returns><c>true</c> if the request was started.</returns>
	bool RequestProductListAndUpdateIaps();

	/// <summary>
	/// Called every frame.
	/// </summary>
	void Update();
}
