// Stands in for Prime31's Amazon in-app purchasing plugin (AmazonIAP, AmazonIAPManager, AmazonItem, AmazonReceipt).
// There is no store here: every item is reported unavailable and every purchase answers failed (unpaid).
using System;
using System.Collections.Generic;
using UnityEngine;

public class AmazonItem
{
	public string sku;
	public string price;
}

public class AmazonReceipt
{
	public string token;
}

public static class AmazonIAPManager
{
	public static event Action itemDataRequestFailedEvent;
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static event Action purchaseUpdatesRequestFailedEvent;
	public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
	public static event Action<bool> onSdkAvailableEvent;
	public static event Action<string> onGetUserIdResponseEvent;

	/// <summary>
	/// This stub raises the event at once, inside the request call. Prime31's plugin raises its
	/// events later, when the Amazon store answers.
	/// </summary>
	internal static void ItemsUnavailable(string[] skus) { itemDataRequestFinishedEvent?.Invoke(new List<string>(skus ?? new string[0]), new List<AmazonItem>()); }
	internal static void PurchaseFailed(string reason) { purchaseFailedEvent?.Invoke(reason); }
}

public static class AmazonIAP
{
	public static void initiateItemDataRequest(string[] skus) { AmazonIAPManager.ItemsUnavailable(skus); }
	public static void initiatePurchaseRequest(string sku) { Debug.Log("AmazonIAP stand-in: purchase " + sku + " unpaid"); AmazonIAPManager.PurchaseFailed("unpaid"); }
}
