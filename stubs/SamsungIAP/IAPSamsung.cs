// Stands in for the Samsung in-app purchase plugin (IAPSamsung, IAPSamsungManager, IAPSamsungItem).
// There is no store here: the product list request fails and every purchase answers failed (unpaid).
using System;
using System.Collections.Generic;
using UnityEngine;

public class IAPSamsungItem
{
	public string ProductID;
	public string Price;
}

public static class IAPSamsungManager
{
	public static event Action<string> retrieveItemInfoFailureEvent;
	public static event Action<List<IAPSamsungItem>> retrievePurchasedItemInfoSuccessEvent;
	public static event Action<string> retrievePurchasedItemInfoFailureEvent;
	public static event Action<string> purchasedItemSuccessEvent;
	public static event Action<string> purchasedItemFailureEvent;

	internal static void ItemInfoFailed(string error) { retrieveItemInfoFailureEvent?.Invoke(error); }
	internal static void PurchaseFailed(string error) { purchasedItemFailureEvent?.Invoke(error); }
}

public static class IAPSamsung
{
	public static void requestProductData(int mode, string itemGroupId, string itemType, int startIndex, int endIndex) { IAPSamsungManager.ItemInfoFailed("no store"); }
	public static void purchaseProduct(int mode, string itemGroupId, string itemId) { Debug.Log("IAPSamsung stand-in: purchase " + itemId + " unpaid"); IAPSamsungManager.PurchaseFailed("unpaid"); }
}
