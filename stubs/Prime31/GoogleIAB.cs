// Stands in for Prime31's Google Play billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo).
// There is no store here: billing is reported supported, the inventory comes back empty, and every purchase
// answers failed (unpaid). The events are raised at once, from inside the call.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
	public string originalJson;
	public string signature;
	public override string ToString() { return "GooglePurchase " + productId; }
}

public class GoogleSkuInfo
{
	public string productId;
	public string price;
	public override string ToString() { return "GoogleSkuInfo " + productId + " " + price; }
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
	internal static void InventoryEmpty() { queryInventorySucceededEvent?.Invoke(new List<GooglePurchase>(), new List<GoogleSkuInfo>()); }
	internal static void PurchaseFailed(string error) { purchaseFailedEvent?.Invoke(error); }
	internal static void ConsumeFailed(string error) { consumePurchaseFailedEvent?.Invoke(error); }
}

public static class GoogleIAB
{
	public static void enableLogging(bool shouldEnable) { }
	/// <summary>
	/// billingSupportedEvent fires here before init returns, and the key is never checked; the real
	/// plugin answers later, after binding to Google Play.
	/// </summary>
	public static void init(string publicKey) { Debug.Log("GoogleIAB stand-in: init"); GoogleIABManager.BillingSupported(); }
	public static void queryInventory(string[] skus) { GoogleIABManager.InventoryEmpty(); }
	/// <summary>
	/// Every purchase fails here with "unpaid", raised inside the call; the real plugin opens
	/// Google Play's purchase flow.
	/// </summary>
	public static void purchaseProduct(string sku) { Debug.Log("GoogleIAB stand-in: purchase " + sku + " unpaid"); GoogleIABManager.PurchaseFailed("unpaid"); }
	public static void consumeProduct(string sku) { GoogleIABManager.ConsumeFailed("nothing owned"); }
	public static void unbindService() { }
}
