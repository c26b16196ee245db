/*
 * Runs in-app purchases through one persistent wrapper GameObject whose component is created or
 * found on first access of Instance. Init builds the UnityPurchasing integration into a static
 * field, subscribes to its completion event and requests the product list. A purchase goes from
 * StartPurchaseRequest to the integration, which calls into Android. The result comes back through
 * UnityDoPurchasingResult and the integration's UnityPayResult. OnPurchaseRequestComplete then
 * raises the public event and clears CurrentItemID, which stands as the one-purchase-at-a-time
 * lock.
 */
#define NT_NOT_GOLDMASTER

using UnityEngine;
using System;

/// Since MonoBehaviours are singletons and need to have a GameObject associated with them,
/// we attach this singleton method to a generic GameObject and can then call its methods
/// regardless of the platform integration in use.
/// Attaches all the relevant IAP handling methods to the in-game store gameobject.
public class IAPPurchaser : MonoBehaviour
{
	/// <summary>
	/// Re-entrance guard: AddComponent runs Awake at once, and Awake reads Instance again, so the
	/// nested call must return early instead of creating a second wrapper.
	/// </summary>
	private static bool CheckingSingletonExists = false;

	private static IAPPurchaser instance = null;
    public static IAPPurchaser Instance
    {
        get
        {
            EnsureSingletonInstanceExists();
            return instance;
        }
    }

    private static void EnsureSingletonInstanceExists()
    {
		const string InstanceName = "IAPPurchaser_Wrapper";

		if(instance != null || CheckingSingletonExists)
		{
			return;
		}

		CheckingSingletonExists = true;

		// InstanceName has no format placeholder, so the GameObject name comes out unchanged as
		// "IAPPurchaser_Wrapper".
		string goInstanceName = string.Format(InstanceName, typeof(IAPPurchaser).Name);
        GameObject instanceGO = GameObject.Find(goInstanceName);

        if(instanceGO == null)
			instanceGO = new GameObject(goInstanceName);

		// Reuses a wrapper object and component already in the scene before creating new ones.
		instance = instanceGO.GetComponent<IAPPurchaser>();
	
		if(instance == null)
			instance = instanceGO.AddComponent<IAPPurchaser>();

        // Init runs before DontDestroyOnLoad and does nothing if the static Integration already
        // exists.
        instance.Init();

		DontDestroyOnLoad(instance);

		CheckingSingletonExists = false;
    }

	/// <summary>
	/// Static, so every IAPPurchaser shares one integration; it lives until OnApplicationQuit
	/// disposes it and sets it to null.
	/// </summary>
	private static IAPPurchaserPlatformIntegration Integration = null;

	/// <summary>
	/// Non-null while a purchase is in flight; StartPurchaseRequest refuses new requests and
	/// OnPurchaseRequestComplete ignores results unless it is set.
	/// </summary>
	private string CurrentItemID = null;

	private bool NeedsRefreshProductList = false;
	
	/// <summary>
	/// Returns false with no integration, with a purchase already pending, or when the integration
	/// rejects the item; only the last case had taken the lock, and it releases it.
	/// </summary>
	public bool StartPurchaseRequest(IAPItem item)
	{
		if(Integration == null)
			return false;

		if(CurrentItemID != null)
		{
			NTExtensions.LogErrorTime("Cannot purchase item, a previous purchase request is still in-progress.");
			return false;
		}

		// Set before calling the integration, because the dummy integration raises completion
		// inside StartPurchaseRequest and OnPurchaseRequestComplete drops results while this is
		// null.
		CurrentItemID = item.ProductID;

		bool success = Integration.StartPurchaseRequest(item);

        // In case the item doesn't exist #Feb2015
		if(!success) 
            CurrentItemID = null;

        return success;
	}

    /// <summary>
    /// Arguments are the item ID, success, extra info text, and a flag that UnityPurchasing fills
    /// with its first-purchase value.
    /// </summary>
    public event Action<string,bool,string,bool> PurchaseRequestComplete;

    public void Awake()
    {
		// A second IAPPurchaser that wakes after the first destroys its own GameObject.
		if (ifonlyOne)
		{
			Destroy(this.gameObject);
			return;
		} //End if
		ifonlyOne = true;

        // If there's already a singleton instance for this type, and it's not this one, destroy this one.
        // Order of execution.
        var rejectedSingletonInstance = Instance;
        // During creation, Awake runs inside AddComponent before instance is assigned, so Instance
        // returns null here and the new component survives.
        if (rejectedSingletonInstance != this && rejectedSingletonInstance != null)
        {
            NTExtensions.LogTime("IAPPurchaser " + this.GetInstanceID() + " is not the one and only Singleton, destroying");
            Destroy(this.gameObject);
            return;
        }
    }

	private static bool ifonlyOne = false;

	/// <summary>
	/// Expects obj[0] and obj[1] as text bool.Parse accepts ("True", "false"), else it throws
	/// FormatException; obj[2] is the result text passed on.
	/// </summary>
	public void UnityDoPurchasingResult(object[] obj)
	{
		bool value = bool.Parse(obj[0].ToString());
		bool iffrist = bool.Parse(obj[1].ToString());
		string values = obj [2].ToString ();

		if (IAPPurchaser.Integration != null) {
			IAPPurchaser.Integration.UnityPayResult(value, iffrist ,values);	
		}
	}

    public void Update()
    {
		if(Integration == null)
			return;

		Integration.Update();

        // Refresh runs after Integration.Update, and the flag is cleared afterwards, so several
        // SetNeedsRefreshProductList calls in one frame give one refresh.
        if (NeedsRefreshProductList)
        {
            RefreshProductList();
            NeedsRefreshProductList = false;
        }
    }

    public void SetNeedsRefreshProductList()
    {
        NeedsRefreshProductList = true;
    }

	public void RefreshProductList()
	{
        if (Integration == null)
            return;
		
		Integration.RequestProductListAndUpdateIaps();
	}

    /// <summary>
    /// Unsubscribes before disposing, so the integration no longer points at this component; a
    /// later Init would build a fresh one.
    /// </summary>
    public void OnApplicationQuit()
    {
        if (Integration != null)
        {
            Integration.PurchaseRequestComplete -= OnPurchaseRequestComplete;
            Integration.Dispose();
            Integration = null;
        }

        Destroy(instance);
    }

    private void Init()
    {
        if (Integration != null)
            return;

        Integration = CreatUnityIntegration();

        if (Integration != null)
        {
            Integration.PurchaseRequestComplete += OnPurchaseRequestComplete;
            Integration.RequestProductListAndUpdateIaps();
        }
    }

	private static IAPPurchaserPlatformIntegration CreateGoldMasterIntegration()
	{
		NTExtensions.LogTime("NT: Creating Android GooglePlay IAP integration.");
		return new IAPAndroidGooglePlatformIntegration();
	} //End func

    private static IAPPurchaserPlatformIntegration CreateDummyIntegration()
    {
        NTExtensions.LogTime("NT: Creating dummy IAP integration (no transactions will take place).");
        return new DummyIAPPlatformIntegration();
    }

    private static UnityPurchasing CreatUnityIntegration()
    {
        return new UnityPurchasing();
    }

    /// <summary>
    /// Forwards CurrentItemID, not the itemID received; a result arriving with no purchase pending
    /// is dropped.
    /// </summary>
    private void OnPurchaseRequestComplete(string itemID, bool success, string extraInfo, bool value = false)
    {
        if (CurrentItemID != null)
        {
            if (Debug.isDebugBuild)
                Debug.Log(string.Format("NT: IAP complete for \"{0}\", success: {1}, info: \"{2}\"", itemID, success, extraInfo));

            PurchaseRequestComplete(CurrentItemID, success, extraInfo, value);
            CurrentItemID = null;
        }
    }


    /// <summary>
    /// Completes each request successfully at once; Update then counts 350 calls and raises a
    /// failure for the same item, which IAPPurchaser forwards only if another purchase is pending
    /// by then.
    /// </summary>
    private class DummyIAPPlatformIntegration : IDisposable, IAPPurchaserPlatformIntegration
    {
        const int TicksToWait = 350;
        int CurrentTick;
        IAPItem CurrentItem;
        public  event Action<string,bool,string,bool> PurchaseRequestComplete;


        public void UnityPayResult(bool value, bool iffrist, string values)
		{
			if(PurchaseRequestComplete != null)
				PurchaseRequestComplete(CurrentItem.ProductID, true, values, false);
		}

		public bool RequestProductListAndUpdateIaps()
        {
            return true;
        }

        public bool StartPurchaseRequest(IAPItem item)
        {
            CurrentItem = item;
            CurrentTick = 0;

            PurchaseRequestComplete(CurrentItem.ProductID, true, "Dummy purchase", false);
            return true;
        }

        public void Update()
        {
            if (CurrentItem == null)
                return;

            CurrentTick++;
            
            if (CurrentTick == TicksToWait)
            {
                if (PurchaseRequestComplete != null)
                    PurchaseRequestComplete(CurrentItem.ProductID, false, "Dummy purchase", false );

                CurrentItem = null;
            }
        }

        public void Dispose()
        {
        }
    }

	/// <summary>
	/// StartPurchaseRequest sends the request to Android or AutoCtrol calls and keeps CurrentItem;
	/// the outcome arrives later through UnityPayResult.
	/// </summary>
	private class UnityPurchasing : IDisposable, IAPPurchaserPlatformIntegration
    {
		const int TicksToWait = 250;
		int CurrentTick;
		IAPItem CurrentItem;
        public event Action<string, bool, string, bool> PurchaseRequestComplete;

        public bool RequestProductListAndUpdateIaps()
        {
            return true;
        }

        public bool StartPurchaseRequest(IAPItem item)
		{
            CustomisationPlayer mPlayerCustomisation = CustomisationPlayer.GetPersistentInstance();

            int mifFirstPurchaseflag = 0;
            // The flag is 1 only when the player's stored value is the string "true" and
            // MyNetCheck.firstPurchase is set as well.
            if (mPlayerCustomisation.getsetmFirstPurchase == "true" && MyNetCheck.firstPurchase)
                mifFirstPurchaseflag = 1;
            else
                mifFirstPurchaseflag = 0;

            CurrentItem = item;
            doPayMethod(item.Currency.ToString(), item.ProductID, mifFirstPurchaseflag);
            // Returns true for any item, including IDs doPayMethod has no case for; the lock in
            // IAPPurchaser then stays until UnityPayResult arrives.
            return true;
		}
		/// <summary>
		/// Do the Pay Method.
		/// </summary>
		private void doPayMethod(string ifcoins, string itemSwriveId, int firpur)
		{
			// Only the "Gold" currency is matched; Gold001 to Gold005 map to indices 0 to 4, so
			// "Gold003" sends index 2.
			switch(ifcoins)
			{
			case "Gold":
				// gold type
				switch(itemSwriveId)
				{
				case "Gold001":
					AndroidStaticMethod.AndroidGoldCoinMethod("Purchase", 0, firpur);
					break;
				case "Gold002":
					AndroidStaticMethod.AndroidGoldCoinMethod("Purchase", 1, firpur);
					break;
				case "Gold003":
					AndroidStaticMethod.AndroidGoldCoinMethod("Purchase", 2, firpur);
					break;
				case "Gold004":
					AndroidStaticMethod.AndroidGoldCoinMethod("Purchase", 3, firpur);
					break;
				case "Gold005":
					AndroidStaticMethod.AndroidGoldCoinMethod("Purchase", 4, firpur);
					break;
				case "Gold006":
					// Gold006 is routed by ChannelPay.ifChinaTelcom; Gold007 and Gold008 always go
					// to AutoCtrol with fixed arguments and no first-purchase flag.
					if(ChannelPay.ifChinaTelcom)
						AutoCtrol.Instance.DoZhifuBao(1, 5);
					else
						AndroidStaticMethod.AndroidGoldCoinMethod("Purchase", 5, firpur);
					break;
				case "Gold007":
					AutoCtrol.Instance.DoZhifuBao(2, 15);
					break;
				case "Gold008":
					AutoCtrol.Instance.DoZhifuBao(3, 16);
					break;
				}
				break;
			}
		}

		/// <summary>
		/// A callback with no pending item is ignored; clearing CurrentItem afterwards makes a
		/// repeated callback a no-op. iffrist becomes the event's fourth argument.
		/// </summary>
		public void UnityPayResult(bool result, bool iffrist, string resultText)
		{
			if(CurrentItem == null)
				return;
			
			if (PurchaseRequestComplete != null)
                PurchaseRequestComplete.Invoke(CurrentItem.ProductID, result, resultText, iffrist);
			
			CurrentItem = null;
		}

        public void Update()
        {
        }

        public void Dispose()
        {
        }
    }
}
