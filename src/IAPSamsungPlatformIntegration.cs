/*
 * Runs Samsung purchases as a two-step exchange driven by static IAPSamsungManager events,
 * subscribed in the constructor and released in Dispose. StartPurchaseRequest only records the
 * product ID, and only once a product list has arrived. Update then issues the single
 * purchaseProduct call once CanMakePurchaseRequest is set by OnRetrieveItemInfoSuccess. Success or
 * failure events end in CompletePurchase, which raises PurchaseRequestComplete and resets the
 * state. A null or empty CurrentItemID both mean no purchase pending.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

public class IAPSamsungPlatformIntegration : IDisposable, IAPPurchaserPlatformIntegration 
{
    public event Action< string,bool,string,bool > PurchaseRequestComplete;
    
    bool HasRequestedInitialProductList = false;
    bool HasRecievedInitialProductList = false;
    
    bool CanMakePurchaseRequest = false;
    bool HasMadePurchaseRequest = false;
    
    string CurrentItemID;

    /// <summary>
    /// Passed unchanged to both requestProductData and purchaseProduct.
    /// </summary>
    int mode = 1;
    string itemType = "00";

    public IAPSamsungPlatformIntegration()
    {
        SubscribeToEvents();
    }
    
    void SubscribeToEvents()
    {
        IAPSamsungManager.retrieveItemInfoFailureEvent += OnRetrieveItemInfoFailure;
        IAPSamsungManager.retrievePurchasedItemInfoSuccessEvent += OnRetrievePurchasedItemInfoSuccess;
        IAPSamsungManager.purchasedItemFailureEvent += OnPurchaseItemFailure;
        IAPSamsungManager.purchasedItemSuccessEvent += OnPurchaseItemSuccess;
        IAPSamsungManager.retrievePurchasedItemInfoFailureEvent += OnRetrievePurchasedItemInfoFailure;
        IAPSamsungManager.retrievePurchasedItemInfoSuccessEvent += OnRetrievePurchasedItemInfoSuccess;
    }

    /// <summary>
    /// Must mirror SubscribeToEvents line for line; a static event that is left subscribed keeps
    /// this instance reachable.
    /// </summary>
    void UnsubscribeFromEvents()
    {
        IAPSamsungManager.retrieveItemInfoFailureEvent -= OnRetrieveItemInfoFailure;
        IAPSamsungManager.retrievePurchasedItemInfoSuccessEvent -= OnRetrievePurchasedItemInfoSuccess;
        IAPSamsungManager.purchasedItemFailureEvent -= OnPurchaseItemFailure;
        IAPSamsungManager.purchasedItemSuccessEvent -= OnPurchaseItemSuccess;
        IAPSamsungManager.retrievePurchasedItemInfoFailureEvent -= OnRetrievePurchasedItemInfoFailure;
        IAPSamsungManager.retrievePurchasedItemInfoSuccessEvent -= OnRetrievePurchasedItemInfoSuccess;
    }

    public void UnityPayResult(bool result, bool iffrist, string values){
    }
    
    public void Dispose()
    {
        UnsubscribeFromEvents();
    }
    
    /// <summary>
    /// FindObjectsOfTypeAll searches every loaded IAPItem, assets included, not only scene objects.
    /// </summary>
    static IAPItem[] FindIapsInUse()
    {
        return Resources.FindObjectsOfTypeAll(typeof(IAPItem)).OfType<IAPItem>().ToArray();
    }
    
    public bool RequestProductListAndUpdateIaps()
    {
        Debug.Log("Trying to request product list.");

        IAPSamsung.requestProductData(mode, itemType, "default_item", 1, 20);
            
        HasRequestedInitialProductList = true;
        
        return true;
    }
    
    /// <summary>
    /// True means accepted, not bought: the purchaseProduct call happens later in Update. Without a
    /// product list the request is dropped and the state reset to idle.
    /// </summary>
    public bool StartPurchaseRequest(IAPItem item)
    {
        if(CurrentItemID != null && CurrentItemID != string.Empty)
        {
            Debug.LogError("Cannot purchase item, a previous purchase request is still in-progress.");
            return false;
        }
        
        CurrentItemID = item.ProductID;
        
        if(!HasRecievedInitialProductList)
        {
            CurrentItemID = string.Empty;
            CanMakePurchaseRequest = false;
            HasMadePurchaseRequest = false;
            return false;
        }
        
        return true;
    }
    
    public void Update()
    {
        if(CurrentItemID == null || CurrentItemID == string.Empty)
            return;
        
        // While an item is pending and no list has arrived, this re-requests the product list on
        // every Update call.
        if(!HasRecievedInitialProductList)
        {
            RequestProductListAndUpdateIaps();
        }
        
        if(CanMakePurchaseRequest && !HasMadePurchaseRequest)
        {
            // Set before the call so each pending item leads to exactly one purchaseProduct.
            HasMadePurchaseRequest = true;
            
            IAPSamsung.purchaseProduct(mode, string.Empty, CurrentItemID);

            Debug.Log("Making purchase request");
            
            return;
        }
    }
    
    /// <summary>
    /// Reports CurrentItemID, not the ID the store returned, then clears all three purchase flags
    /// so the next StartPurchaseRequest is accepted.
    /// </summary>
    void CompletePurchase(bool success, string extraInfo)
    {
        if(PurchaseRequestComplete != null)
            PurchaseRequestComplete(CurrentItemID, success, extraInfo, false);
        
        CurrentItemID = string.Empty;
        
        CanMakePurchaseRequest = false;
        HasMadePurchaseRequest = false;
    }
    
    void OnRetrieveItemInfoSuccess(List<IAPSamsungItem> items)
    {
        Debug.Log("Got retrieve item info success.");
        
        // Prices are copied only from the first response; later responses just enable purchasing
        // again.
        if(!HasRecievedInitialProductList)
        {
            //Get our data from the response
            NTExtensions.LogTime("NT: $$$$$ PRODUCT LIST RECEIVED");
            
            IAPItem[] itemsInUse = FindIapsInUse();
            
            foreach (IAPSamsungItem product in items)
            {
                // Matches store products to IAPItems by ProductID and takes the first match; store
                // IDs with no match are logged and skipped.
                IAPItem iapItem = itemsInUse.FirstOrDefault(x => x.ProductID == product.ProductID);
                
                if(iapItem == null)
                {
                    NTExtensions.LogErrorTime("Got product ID from iOS store that does not match any of our own IAP IDs.");
                    continue;
                }
                
                // Save in the item the localized currency price we get from the store
                // Use this in lieu of our previously hardcoded price
                iapItem.FriendlyAmount = product.Price;
            }
            
            HasRecievedInitialProductList = true;
        }
        
        Debug.Log("Got item data request - allow purchase.");
        CanMakePurchaseRequest = true;
    }
    
    void OnRetrieveItemInfoFailure(string error) 
    {
        Debug.Log("XXXX - Failed to get item data");
    }
    
    void OnRetrievePurchasedItemInfoSuccess(List<IAPSamsungItem> items) 
    {
        
    }
    
    void OnRetrievePurchasedItemInfoFailure(string error) 
    {
        
    }
    
    void OnPurchaseItemSuccess(string itemID) 
    {
        CompletePurchase(true, "purchase succeeded.");
    }
    
    void OnPurchaseItemFailure(string error) 
    {
        CompletePurchase(false, "purchase failed with reason: " + error);
    }
}
