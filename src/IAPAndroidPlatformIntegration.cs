/*
 * Handles one Google Play purchase at a time, tracked by CurrentItemID and HasRequestedPurchase.
 * StartPurchaseRequest only records the product ID, and Update sends it to the store once the
 * billing flag has a value. Success, failure, cancel and verification-failure handlers act only
 * when the reported item ID equals CurrentItemID. They report through PurchaseRequestComplete and
 * reset both fields.
 */
using UnityEngine;
using System.Collections;
using System;

public class IAPAndroidPlatformIntegration : IDisposable, IAPPurchaserPlatformIntegration
{
	/// <summary>
	/// Null until OnBillingSupported runs; Update waits only for a value to be present, not for it
	/// to be true.
	/// </summary>
	private bool? IsBillingSupported;

	private string CurrentItemID;

	/// <summary>
	/// Keeps Update from sending the same purchase again on later calls; reset by CompletePurchase.
	/// </summary>
	private bool HasRequestedPurchase;

	public event Action<string, bool, string, bool> PurchaseRequestComplete;

	public IAPAndroidPlatformIntegration()
	{
		if(Debug.isDebugBuild)
		{
			GoogleIAB.enableLogging(true);
		}

		this.SubscribeToEvents();
		GoogleIAB.init("YOUR_GOOGLE_PLAY_LICENSE_KEY");
	}

	/// <summary>
	/// Returns false while another item is held. Billing is not checked here, so an accepted
	/// request waits in Update until billing support has been reported.
	/// </summary>
	public bool StartPurchaseRequest(IAPItem item)
	{
		if(this.CurrentItemID != null)
		{
			NTExtensions.LogErrorTime("Cannot purchase item, a previous purchase request is still in-progress.");
			return false;
		}
		
		this.CurrentItemID = item.ProductID;
		return true;
	}
	public void UnityPayResult (bool value, bool iffrist, string values)
	{
		return ;
	}

	public bool RequestProductListAndUpdateIaps()
	{

		return true;
	}

	public void Update()
	{
		if(this.CurrentItemID == null)
		{
			return;
		}

		if(this.IsBillingSupported.HasValue == false)
		{
			return;
		}

		if(this.HasRequestedPurchase == false)
		{
			this.HasRequestedPurchase = true;
			GoogleIAB.purchaseProduct(this.CurrentItemID);
		}
	}

	public void Dispose()
	{
		this.UnsubscribeFromEvents();
		GoogleIAB.unbindService();
	}

	/// <summary>
	/// Reports with the held ID before clearing it, so handlers receive the product that finished.
	/// </summary>
	private void CompletePurchase(bool success, string extraInfo)
	{
		if(this.PurchaseRequestComplete != null)
		{
			this.PurchaseRequestComplete(this.CurrentItemID, success, extraInfo, false);
		}

		this.CurrentItemID = null;
		this.HasRequestedPurchase = false;
	}

	private void SubscribeToEvents()
	{
	}

	private void UnsubscribeFromEvents()
	{
	}

	private void OnBillingSupported(bool isSupported)
	{
		this.IsBillingSupported = isSupported;
	}

	private void OnConfirmationFailed(string itemID, string developerPayload)
	{
		if(this.CurrentItemID == null || !String.Equals(itemID, this.CurrentItemID))
		{
			return;
		}

		CompletePurchase(false, "failed to confirm purchase");
	}

	/// <summary>
	/// The Hashtable indexer yields null for a missing key, and ContainsKey then rejects it; only a
	/// string itemId equal to CurrentItemID fails the purchase.
	/// </summary>
	private void OnSignatureVerificationFailed(System.Collections.Hashtable json)
	{
		object id = json["itemId"] ?? string.Empty;

		if(!json.ContainsKey("itemId"))
			return;

		if(!(id is string))
			return;

		if(this.CurrentItemID == null || !String.Equals((id as string), this.CurrentItemID))
		{
			return;
		}

		CompletePurchase(false, "signature verification failed");
	}

	private void OnSignatureVerificationSucceeded(System.Collections.Hashtable json)
	{
	}

	private void OnPurchaseCancelled(string itemID, string developerPayload)
	{
		if(this.CurrentItemID == null || !String.Equals(itemID, this.CurrentItemID))
		{
			return;
		}

		CompletePurchase(false, "purchase cancelled");
	}

	private void OnPurchaseFailed(string itemID, string developerPayload)
	{
		if(this.CurrentItemID == null || !String.Equals(itemID, this.CurrentItemID))
		{
			return;
		}

		CompletePurchase(false, "purchase failed");
	}

	private void OnPurchaseSucceeded(string itemID, string developerPayload)
	{
		if(this.CurrentItemID == null || !String.Equals(itemID, this.CurrentItemID))
		{
			return;
		}

		CompletePurchase(true, "purchase succeeded");
	}
}
