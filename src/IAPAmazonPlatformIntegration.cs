using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// Runs the Amazon purchase as steps advanced from Update: an item data request, then a purchase
/// request, then CompletePurchase resets the state.
/// </summary>
public class IAPAmazonPlatformIntegration : IDisposable, IAPPurchaserPlatformIntegration
{
	public event System.Action<string, bool, string, bool> PurchaseRequestComplete;

	/// <summary>
	/// These are filled by SDK callbacks. UserID is passed to receipt verification and stays null
	/// until the SDK responds.
	/// </summary>
	private bool? IsBillingAvailable = null;
	private string UserID = null;
	private bool HasRequestedInitialProductList = false;
	private bool HasRecievedInitialProductList = false;
	private bool HasMadeItemDataRequest = false;
	private bool CanMakePurchaseRequest = false;
	private bool HasMadePurchaseRequest = false;
	private string CurrentItemID = null;

	private IAPItem CurrentItem = null;
	private int IAPItemInitCount = 0;

	public IAPAmazonPlatformIntegration()
	{
		SubscribeToEvents();
	}
	
	private void SubscribeToEvents()
	{
		AmazonIAPManager.itemDataRequestFailedEvent += OnItemDataRequestFailed;
		AmazonIAPManager.itemDataRequestFinishedEvent += OnItemDataRequestFinished;
		AmazonIAPManager.purchaseFailedEvent += OnPurchaseFailed;
		AmazonIAPManager.purchaseSuccessfulEvent += OnPurchaseSuccessful;
		AmazonIAPManager.purchaseUpdatesRequestFailedEvent += OnPurchaseUpdatesRequestFailed;
		AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += OnPurchaseUpdatesRequestSuccessful;
		AmazonIAPManager.onSdkAvailableEvent += OnSdkAvailable;
		AmazonIAPManager.onGetUserIdResponseEvent += OnGetUserIdResponse;
	}

	private void UnsubscribeFromEvents()
	{
		AmazonIAPManager.itemDataRequestFailedEvent -= OnItemDataRequestFailed;
		AmazonIAPManager.itemDataRequestFinishedEvent -= OnItemDataRequestFinished;
		AmazonIAPManager.purchaseFailedEvent -= OnPurchaseFailed;
		AmazonIAPManager.purchaseSuccessfulEvent -= OnPurchaseSuccessful;
		AmazonIAPManager.purchaseUpdatesRequestFailedEvent -= OnPurchaseUpdatesRequestFailed;
		AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= OnPurchaseUpdatesRequestSuccessful;
		AmazonIAPManager.onSdkAvailableEvent -= OnSdkAvailable;
		AmazonIAPManager.onGetUserIdResponseEvent -= OnGetUserIdResponse;
	}

	private static IAPItem[] FindIapsInUse()
	{
		// FindObjectsOfTypeAll also returns inactive objects and loaded assets. Items without a
		// ProductID are skipped.
		IEnumerable<IAPItem> iapsInScene = Resources.FindObjectsOfTypeAll(typeof(IAPItem)).OfType<IAPItem>();
		List<IAPItem> iapsInUse = new List<IAPItem>();
		foreach(IAPItem itemInScene in iapsInScene) {
			if(itemInScene.ProductID != null && itemInScene.ProductID != string.Empty){
				iapsInUse.Add (itemInScene);
			}
		}
		return iapsInUse.ToArray();
	}

	#region IAPPurchaserPlatformIntegration Members
	public void UnityPayResult(bool value,bool iffirst, string values)
	{
	}
	
	public bool StartPurchaseRequest(IAPItem item)
	{
		// For Amazon, on android, a purchase request generally costs a second or two
		// (it's done by our interface on the IAPItem), so prevent another item from
		// attempting a purchase until we're done.
		if(CurrentItemID != null && CurrentItemID != string.Empty)
		{
			Debug.LogError("Cannot purchase item, a previous purchase request is still in-progress.");
			return false;
		}

		// A non-empty CurrentItemID marks a purchase in progress, and only CompletePurchase clears
		// it.
		CurrentItemID = item.ProductID;
		CurrentItem = item;
		
		return true;
	}
	
	public bool RequestProductListAndUpdateIaps()
	{				
		IAPItem[] iapsInUse = FindIapsInUse();
		string[] skus= iapsInUse.Where (x => !string.IsNullOrEmpty(x.ProductID)).Select (x => x.ProductID).ToArray();
		AmazonIAP.initiateItemDataRequest(skus);
		HasRequestedInitialProductList = true;

		return true;
	}

	public void Update()
	{
		// The flag is set as soon as the request is sent, so the product list is requested once
		// even before a reply arrives.
		if(!HasRequestedInitialProductList && !HasRecievedInitialProductList)
		{
			RequestProductListAndUpdateIaps();
		}

		// Do nothing if we're not in the process of a purchase request.
		if(CurrentItemID == null || CurrentItemID == string.Empty)
		{
			return;
		}
		
		// Step one re-requests data for the single SKU. Step two waits until
		// OnItemDataRequestFinished sets CanMakePurchaseRequest.
		if(!HasMadeItemDataRequest){

			HasMadeItemDataRequest = true;
			AmazonIAP.initiateItemDataRequest(new string[]{CurrentItemID});

		}else if(HasMadeItemDataRequest && CanMakePurchaseRequest && !HasMadePurchaseRequest){

			HasMadePurchaseRequest = true;
			AmazonIAP.initiatePurchaseRequest(CurrentItemID);
			Debug.Log("Making purchase request");

		}
	}
	#endregion
	
	private void CompletePurchase(bool success, string extraInfo, bool value=false)
	{	
		// Listeners receive CurrentItemID before it is reset.
		if(PurchaseRequestComplete != null)
			PurchaseRequestComplete(CurrentItemID, success, extraInfo, value);

		// Reset state for next purchase.
		CurrentItemID = string.Empty;
		CurrentItem = null;
		HasMadeItemDataRequest = false;
		CanMakePurchaseRequest = false;
		HasMadePurchaseRequest = false;
	}
	
	#region IDisposable
	#endregion
	public void Dispose()
	{
		UnsubscribeFromEvents();
	}
	
	#region Event Handling
	// receives the event fired when the item data fails to load during the purchase flow
	void OnItemDataRequestFailed()
	{
		// Any item data failure ends the current purchase as failed.
		CompletePurchase(false, "failed to get item data.", false);
	}
	
	// receives the event fired when the item data successfully loads during the purchase flow
	void OnItemDataRequestFinished(List<string> unavailableSkus, List<AmazonItem> sellableItems)
	{
		// The first item data response is taken as the product list, and later ones belong to a
		// purchase.
		if(!HasRecievedInitialProductList)
		{
			// This is the initial response, when we're updating our IAP info from the Amazon store.
			NTExtensions.LogTime("NT: $$$$$ PRODUCT LIST RECEIVED");
			IAPItem[] iapsInUse = FindIapsInUse();

			foreach(AmazonItem product in sellableItems)
			{
				IAPItem matchingIapItem = iapsInUse.FirstOrDefault (x => x.ProductID == product.sku);
				if(matchingIapItem == null)
				{
					NTExtensions.LogErrorTime("Got product ID from Amazon store that does not match any of our own IAP IDs.");
				}
				else
				{
					matchingIapItem.FriendlyAmount = product.price;
					// IAPItemInitCount counts only store products that matched a local item.
					IAPItemInitCount++;
				}
			}

			HasRecievedInitialProductList = true;
			return;
		}

        // If the current SKU is unavailable, the purchase fails before a purchase request is made.
        if (unavailableSkus.Contains(CurrentItemID))
        {
			CompletePurchase(false, "item was in the list of unavailable skus.");
            return;
        }

        Debug.Log("Got item data request - continuing to purchase.");

		CanMakePurchaseRequest = true;

	}
	
	// receives the event fired when the requested purchase fails
	void OnPurchaseFailed(string reason)
	{
		CompletePurchase(false, "purchase failed with reason: " + reason);
	}
	
	// receives the event fired when the requested purchase is successful
	void OnPurchaseSuccessful(AmazonReceipt receipt)
	{
		decimal price;
		// A price that cannot be read is reported to verification as 0.
		if(!CurrentItem.TryGetPrice(out price))
		{
			price = 0;
		}

		// This must run before CompletePurchase, which clears CurrentItem and CurrentItemID.
		SingletonBehaviour<ReceiptVerifier>.Instance.VerifyReceipt("Amazon", CurrentItemID, CurrentItem.Units, CurrentItem.Currency, price, receipt.token, this.UserID, string.Empty);

		CompletePurchase(true, "purchase succeeded.");
	}
	
	// receives the event fired when the PurchaseUpdatesRequest fails to contact the Amazon Store
	void OnPurchaseUpdatesRequestFailed()
	{
	}
	
	// receives the event fired when the PurchaseUpdatesRequest successfully contacted the Amazon Store
	void OnPurchaseUpdatesRequestSuccessful(List<string> revokedSkus, List<AmazonReceipt> receipts)
	{
	}

	void OnSdkAvailable(bool isAvailable)
	{
		IsBillingAvailable = isAvailable;
	}

	void OnGetUserIdResponse(string userID)
	{
		Debug.Log("Got userID: " + userID);
		UserID = userID;
	}
	#endregion
}
