/*
 * Connects the purchaser to Google Play billing through GoogleIAB. The constructor subscribes to
 * GoogleIABManager events and starts the billing service. A billing-supported event triggers an
 * inventory query, and the inventory result writes store prices onto matching IAPItem assets and
 * queues a consume for each owned purchase. Purchases and consumes share one first-in-first-out
 * command queue, which Update drains one command at a time and only after billing is supported and
 * inventory has loaded. requestInProgress holds the command awaiting a store callback, and a
 * consume success or any failure reports through PurchaseRequestComplete and clears it so the next
 * command can start.
 */
#define NT_NOT_GOLDMASTER

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;


public class IAPAndroidGooglePlatformIntegration : IDisposable, IAPPurchaserPlatformIntegration
{
	/// <summary>
	/// Null until the billing service answers, then true or false; Update and StartPurchaseRequest
	/// treat null the same as unsupported.
	/// </summary>
	private bool? IsBillingSupported;
	/// <summary>
	/// Set to true only by a successful inventory query, so queued commands wait until prices and
	/// owned purchases are known.
	/// </summary>
	private bool InventoryRequestSuccess;

	private List<GooglePurchase> ownedPurchases = new List<GooglePurchase>();

	/// <summary>
	/// Product IDs of the loaded IAPItem assets, passed to the inventory query; stays null if
	/// collecting them throws in the constructor.
	/// </summary>
	private string[] ExpectedProductIDs;

	private enum IABRequest { IAB_Purchase, IAB_Consume }

	/// <summary>
	/// One queued store request. Every call shown passes the product ID as both identifier and
	/// productID, and originalIapItem is null for consumes queued from inventory, which makes
	/// OnPurchaseSucceededEvent skip analytics and receipt verification.
	/// </summary>
	private class IABCommand
	{
		public IABRequest request;
		public string identifier;
		public string productID;
		public IAPItem originalIapItem;

		public IABCommand(IABRequest rq, string id, string pID, IAPItem iapItem)
		{
			this.request = rq;
			this.identifier = id;
			this.productID = pID;
			this.originalIapItem = iapItem;
		}
	}

	/// <summary>
	/// Pending commands in arrival order; Update takes from the front.
	/// </summary>
	private List<IABCommand> commands = new List<IABCommand>();
	/// <summary>
	/// The command whose store callback is awaited; while it is set, Update starts nothing else and
	/// StartPurchaseRequest refuses new purchases.
	/// </summary>
	private IABCommand requestInProgress;

	/// <summary>
	/// Raised with the product ID, a success flag, a short reason, and false as the last argument
	/// in every call here.
	/// </summary>
	public event Action<string, bool, string, bool> PurchaseRequestComplete;
	public void UnityPayResult (bool value, bool iffrist, string values)
	{
		return ;
	}

	/// <summary>
	/// Handlers are attached before init so that billing events raised once the service starts
	/// reach them. A failure while collecting product IDs is logged and swallowed, leaving
	/// ExpectedProductIDs null.
	/// </summary>
	public IAPAndroidGooglePlatformIntegration()
	{
		NTExtensions.LogTime("IAPAndroidGooglePlatformIntegration::IAPAndroidGooglePlatformIntegration()");

		GoogleIAB.enableLogging(Debug.isDebugBuild);
		this.SubscribeToEvents();
		GoogleIAB.init(BuildPublisherSettings.GetGooglePlayDownloaderKey());

		try
		{
			this.ExpectedProductIDs = FindExpectedProductIDs();
		}
		catch(Exception ex)
		{
			ex.LogException();
		}
	}

	/// <summary>
	/// Purchases stay rejected until the inventory query answered here succeeds and sets
	/// InventoryRequestSuccess.
	/// </summary>
	private void OnBillingSupported()
	{
		this.IsBillingSupported = true;
		NTExtensions.LogTime("IAPAndroidGooglePlatformIntegration::OnBillingSupported() called because billingSupportedEvent");
		GoogleIAB.queryInventory(this.ExpectedProductIDs);
	}

	private void OnBillingNotSupported(string errorMessage)
	{
		NTExtensions.LogErrorTime("IAPAndroidGooglePlatformIntegration::OnBillingNotSupported() Not supported error: " + errorMessage);
		this.IsBillingSupported = false;
		this.InventoryRequestSuccess = false;
	}

	/// <summary>
	/// Copies each store price string onto the IAPItem with the same product ID, which raises its
	/// FriendlyAmountChanged; SKUs with no match are logged and skipped. Each owned purchase is
	/// queued as a consume, so StartPurchaseRequest refuses new purchases until Update has sent
	/// them all and each has completed.
	/// </summary>
	private void OnQueryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		this.InventoryRequestSuccess = true;
		NTExtensions.LogTime(string.Format("IAPAndroidGooglePlatformIntegration::OnQueryInventorySucceededEvent(). total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));

		var iaps = FindIapsInUse();

		foreach(var sku in skus)
		{
			NTExtensions.LogTime(sku.ToString());

			var actualIapItem = iaps.FirstOrDefault(x => (x.ProductID == sku.productId));
			if(actualIapItem == null)
			{
				NTExtensions.LogErrorTime("Got product ID from Google Play store that does not match any of our own IAP IDs.");
				continue;
			}

			actualIapItem.FriendlyAmount = sku.price;
		}

		foreach(var purchase in purchases)
		{
			NTExtensions.LogTime(purchase.ToString());
			commands.Add( new IABCommand(IABRequest.IAB_Consume, purchase.productId, purchase.productId, null) );
		}
	}

	/// <summary>
	/// Leaves InventoryRequestSuccess false, so purchases keep being rejected and the queue is not
	/// drained.
	/// </summary>
	private void OnQueryInventoryFailedEvent(string error)
	{
	}

	/// <summary>
	/// Only queues the purchase, and Update sends it on a later call. Returns false with nothing
	/// queued while any command is pending or running, while billing is unsupported or still
	/// unknown, or before inventory has loaded.
	/// </summary>
	public bool StartPurchaseRequest(IAPItem item)
	{
		if(requestInProgress != null || commands.Count > 0)
		{
			NTExtensions.LogErrorTime("Cannot purchase item, a previous purchase request is still in-progress.");
			return false;
		}

		if(IsBillingSupported.GetValueOrDefault() == false)
		{
			NTExtensions.LogErrorTime("IAPAndroidGooglePlatformIntegration::StartPurchaseRequest() rejecting purchase request because billingNotSupported");
			return false;
		}

		if(InventoryRequestSuccess == false)
		{
			NTExtensions.LogErrorTime("IAPAndroidGooglePlatformIntegration::StartPurchaseRequest() rejecting purchase request because no Inventory");
			return false;
		}

		NTExtensions.LogTime("IAPAndroidGooglePlatformIntegration::StartPurchaseRequest() Adding Purchase Command for " + item.ProductID);

		commands.Add( new IABCommand(IABRequest.IAB_Purchase, item.ProductID, item.ProductID, item) );
		return true;
	}

	/// <summary>
	/// Returns true without doing any work; prices are filled in by the inventory query instead.
	/// </summary>
	public bool RequestProductListAndUpdateIaps()
	{
		return true;
	}

	/// <summary>
	/// Has to be called repeatedly to make progress: each call starts at most one command, and only
	/// when no callback is awaited.
	/// </summary>
	public void Update()
	{
		if(IsBillingSupported.HasValue == false)
		{
			return;
		}

		if(IsBillingSupported.Value == false)
		{
			return;
		}

		if(InventoryRequestSuccess == false)
		{
			return;
		}

		// For example, with two consumes queued from inventory, the first is sent now and the
		// second only after the first one's consume callback clears requestInProgress.
		if(requestInProgress == null && commands.Count > 0)
		{
			requestInProgress = commands[0];
			commands.RemoveAt(0);
			this.ProcessCommand(requestInProgress);
		}
	}

	private void ProcessCommand(IABCommand command)
	{
		switch(command.request)
		{
		case IABRequest.IAB_Purchase:
			NTExtensions.LogTime("IAPAndroidGooglePlatformIntegration::ProcessCommand() requesting Purchase: " + command.productID);
			GoogleIAB.purchaseProduct(command.productID);
			break;
		case IABRequest.IAB_Consume:
			NTExtensions.LogTime("IAPAndroidGooglePlatformIntegration::ProcessCommand() requesting consume: " + command.productID);
			GoogleIAB.consumeProduct(command.productID);
			break;
		}
	}

	/// <summary>
	/// Removes the same handlers that SubscribeToEvents added, then unbinds the billing service.
	/// </summary>
	public void Dispose()
	{
		this.UnsubscribeFromEvents();
		GoogleIAB.unbindService();
	}

	/// <summary>
	/// Needs requestInProgress to be set whenever a handler is attached, because its productID is
	/// read. Clearing it afterwards lets Update start the next queued command.
	/// </summary>
	private void CompletePurchase(bool success, string extraInfo)
	{
		if(this.PurchaseRequestComplete != null)
		{
			this.PurchaseRequestComplete(requestInProgress.productID, success, extraInfo, false);
		}

		requestInProgress = null;
	}

	/// <summary>
	/// Every handler added here must also be removed in UnsubscribeFromEvents; otherwise the static
	/// events keep this instance reachable and keep calling it after Dispose.
	/// </summary>
	private void SubscribeToEvents()
	{
		GoogleIABManager.billingSupportedEvent += this.OnBillingSupported;
		GoogleIABManager.billingNotSupportedEvent += this.OnBillingNotSupported;
		GoogleIABManager.queryInventorySucceededEvent += this.OnQueryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += this.OnQueryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += this.purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += this.OnPurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += this.OnPurchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += this.OnConsumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += this.OnConsumePurchaseFailedEvent;
	}

	private void UnsubscribeFromEvents()
	{
		GoogleIABManager.billingSupportedEvent -= this.OnBillingSupported;
		GoogleIABManager.billingNotSupportedEvent -= this.OnBillingNotSupported;
		GoogleIABManager.queryInventorySucceededEvent -= this.OnQueryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= this.OnQueryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= this.purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= this.OnPurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= this.OnPurchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= this.OnConsumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= this.OnConsumePurchaseFailedEvent;
	}

	/// <summary>
	/// FindObjectsOfTypeAll searches all loaded objects, so IAPItem assets are found even when no
	/// scene references them, but only if they are already loaded.
	/// </summary>
	private static IAPItem[] FindIapsInUse()
	{
		return Resources.FindObjectsOfTypeAll(typeof(IAPItem)).OfType<IAPItem>().ToArray();
	}

	private static string[] FindExpectedProductIDs()
	{
		return FindIapsInUse().Select(x => x.ProductID).ToArray();
	}

	/// <summary>
	/// Only logs; completion waits for the purchase-succeeded and consume callbacks.
	/// </summary>
	private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
	{
		NTExtensions.LogTime("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
	}

	/// <summary>
	/// Requests the consume immediately, so a purchase command completes only when the consume
	/// callback arrives. Analytics and receipt verification run only when the in-progress command
	/// carries an IAPItem.
	/// </summary>
	private void OnPurchaseSucceededEvent(GooglePurchase purchase)
	{
		NTExtensions.LogTime("purchaseSucceededEvent: " + purchase);
		NTExtensions.LogTime("---------");
		NTExtensions.LogTime("and the original JSON was: " + purchase.originalJson);

		var originalIapItem = this.requestInProgress == null ? null : this.requestInProgress.originalIapItem;

		// This is needed for Google Play IAPs (and we just consume everything immediately, for now)
		GoogleIAB.consumeProduct(purchase.productId);

		if(originalIapItem != null)
		{
		decimal price;
		// An item without a price is reported as 0, not the -1 that TryGetPrice leaves in its
		// output.
		if(!originalIapItem.TryGetPrice(out price))
		{
			price = 0;
		}

		int amountReceived = originalIapItem.Units;
		IAPCurrencyType currency = originalIapItem.Currency;

		var signature = purchase.signature;

		// Submitted before the receipt is checked by ReceiptVerifier, hence the status None.
		PurchaseConfirmedAnalyticsEvent purchaseConfirmedEvent = new PurchaseConfirmedAnalyticsEvent
			(
				AnalyticsAttributes.SessionID.CurrentID,
				AnalyticsAttributes.RealWorldCurrencyUsed.LocalCurrency,
				new AnalyticsAttributes.RealWorldCurrencySpent((double)price),
				AnalyticsAttributes.PlayerLevel.CurrentLevel,
				AnalyticsAttributes.CampaignProgress.CurrentProgress,
				AnalyticsAttributes.TimeOfDay.CurrentLocalTime,
				AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
				AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,
				AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime,
				new AnalyticsAttributes.VerificationStatus(ReceiptVerifyReturnCode.None),
				new AnalyticsAttributes.CurrencyTypeReceived(currency),
				new AnalyticsAttributes.CurrencyReceived(amountReceived),
				new AnalyticsAttributes.PaymentProvider("Google"),
				new AnalyticsAttributes.StoreProductId(purchase.productId),
				new AnalyticsAttributes.StoreReceipt(purchase.originalJson),
				new AnalyticsAttributes.StoreSignature(purchase.signature)
			);
		AnalyticsSubmitter.Instance.Submit(purchaseConfirmedEvent);

		NTExtensions.LogTime("sending message to receipt verifier with signature: " + signature);
		SingletonBehaviour<ReceiptVerifier>.Instance.VerifyReceipt
		(
			"Google",
			purchase.productId,
			amountReceived,
			currency,
			price,
			purchase.originalJson,
			string.Empty,
			signature
		);
		}
	}

	/// <summary>
	/// A failed purchase ends the command without requesting any consume.
	/// </summary>
	private void OnPurchaseFailedEvent(string error)
	{
		NTExtensions.LogWarningTime("purchaseFailedEvent: " + error);
		CompletePurchase(false, "purchase failed");
	}

	/// <summary>
	/// Completes the in-progress command whether it is a purchase whose consume was requested in
	/// OnPurchaseSucceededEvent or a consume queued from inventory.
	/// </summary>
	private void OnConsumePurchaseSucceededEvent(GooglePurchase purchase)
	{
		NTExtensions.LogTime("consumePurchaseSucceededEvent: " + purchase);
		CompletePurchase(true, "purchase consume succeeded");
	}

	private void OnConsumePurchaseFailedEvent(string error)
	{
		NTExtensions.LogErrorTime("consumePurchaseFailedEvent: " + error);
		CompletePurchase(false, "purchase consume failed");
	}

	/// <summary>
	/// Ignores callbacks when nothing is in progress or the item differs from the in-progress
	/// product.
	/// </summary>
	private void OnConfirmationFailed(string itemID, string developerPayload)
	{
		if(this.requestInProgress == null || !String.Equals(itemID, this.requestInProgress.productID))
		{
			return;
		}

		CompletePurchase(false, "failed to confirm purchase");
	}

	/// <summary>
	/// The Hashtable indexer yields null for a missing key, which the ?? turns into an empty
	/// string; ContainsKey then rejects it. Only a string itemId equal to the in-progress product
	/// ID fails the purchase.
	/// </summary>
	private void OnSignatureVerificationFailed(System.Collections.Hashtable json)
	{
		object id = json["itemId"] ?? string.Empty;

		NTExtensions.LogErrorTime("OnSignatureVerificationFailed");

		if(!json.ContainsKey("itemId"))
			return;

		if(!(id is string))
			return;

		if(this.requestInProgress == null || !String.Equals((id as string), this.requestInProgress.productID))
		{
			return;
		}

		CompletePurchase(false, "signature verification failed");
	}

	private void OnSignatureVerificationSucceeded(System.Collections.Hashtable json)
	{
	}
}
