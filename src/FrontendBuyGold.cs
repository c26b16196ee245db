/*
 * Button that buys one configured IAP item. Items marked GoldPurchaseRealtime are bought at once
 * with in-game gold through the player's AttemptPurchase. Every other item goes through
 * IAPPurchaser as a store request, with a looping sound playing until the completion event
 * arrives. On success PurchaseResolver completes the purchase and, for store items, a success
 * panel is shown. On a store failure an IAP_Cancelled analytics event is sent and a failure panel
 * is shown. Child labels are filled from the item's friendly text in Awake and again whenever its
 * friendly amount changes.
 */
using System;
using UnityEngine;

public class FrontendBuyGold : MonoBehaviour
{
    [ObjectAsType("Parameters/IAP")]
    public IAPItem itemToPurchase;
    private AudioSource purchasingSoundSource;

    public AudioClip purchasingSound;

    private CustomisationPlayer player;

    private void Start()
    {
        this.player = CustomisationPlayer.GetPersistentInstance();
    }

    /// <summary>
    /// Subscriptions are made in Awake and removed in OnDestroy. Removing with a new delegate
    /// instance works because delegates compare equal by target and method.
    /// </summary>
    private void Awake()
    {
        IAPPurchaser.Instance.PurchaseRequestComplete += new Action<string, bool, string, bool>(this.OnPurchaseRequestComplete);
        if (this.itemToPurchase != null)
        {
            this.itemToPurchase.FriendlyAmountChanged += new Action<string>(this.OnFriendlyAmountChanged);
        }

        this.SetTextOfChildLabels();
    }
    private void OnEnable()
    {
        IAPPurchaser.Instance.SetNeedsRefreshProductList();
    }
    private void OnDestroy()
    {
        if (this.itemToPurchase != null)
        {
            this.itemToPurchase.FriendlyAmountChanged -= new Action<string>(this.OnFriendlyAmountChanged);
        }
        IAPPurchaser.Instance.PurchaseRequestComplete -= new Action<string, bool, string, bool>(this.OnPurchaseRequestComplete);
       
    }

    private void OnClick()
    {
        if (this.itemToPurchase == null)
        {
            return;
        }
        // Realtime items never reach the store. On success OnPurchaseSuccessful runs with iffirst
        // false; a short balance shows the gold failure panel.
        if ((GoldPurchase)this.itemToPurchase.Currency == GoldPurchase.GoldPurchaseRealtime)
        {
            if (this.player.AttemptPurchase(this.itemToPurchase.UnityCostGoldPrice, false, false))
            {
                this.OnPurchaseSuccessful(false);
            }
            else
            {
                FrontendGoldFailurePanel.Display();
            }
        }
        else if (IAPPurchaser.Instance.StartPurchaseRequest(itemToPurchase))
        {
            this.StartPlayingPurchasingSound();
        }
        else
        {
        }
    }

    private GameObject FindGameObject(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            NTExtensions.LogErrorTime(string.Format("NT: Failed to find GameObject \"{0}\", this FrontendBuyGold behaviour will likely not work correctly.", name));
        }
        return go;
    }

    /// <summary>
    /// Every live button receives every completion, so results for other product ids are ignored.
    /// The sound is stopped for both outcomes, and iffrist is passed on to the resolver and to the
    /// success text.
    /// </summary>
    private void OnPurchaseRequestComplete(string itemID, bool success, string extraInfo, bool iffrist = false)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log(itemID);
        }
        if (this.itemToPurchase == null || !string.Equals(itemID, this.itemToPurchase.ProductID))
        {
            return;
        }

        this.StopPlayingPurchasingSound();

        if (success)
        {
            this.OnPurchaseSuccessful(iffrist);
        }
        else
        {
            this.OnPurchaseFailed(extraInfo);
        }
    }

    private void OnPurchaseSuccessful(bool iffirst=false)
    {
        PurchaseResolver purchaseResolver = new PurchaseResolver();
        purchaseResolver.CompletePurchase(this.itemToPurchase, iffirst);

        if ((GoldPurchase)this.itemToPurchase.Currency != GoldPurchase.GoldPurchaseRealtime)
        {
            FrontendIAPPurchaseSuccessPanel.Display(itemToPurchase.FriendlyDescriptionPaysuccess(iffirst));
        }
    }

    private void OnPurchaseFailed(string extraInfo)
    {
        // When the item has no price, -1 is reported as the local cost so the event is still sent.
        decimal price;
        if (!this.itemToPurchase.TryGetPrice(out price))
        {
            NTExtensions.LogErrorTime(string.Format("NT: \"{0}\" does not have an amount specified.", this.itemToPurchase.FriendlyName));
            price = -1m;
        }
        DateTime now = DateTime.Now;
        // Campaign indices are zero-based in LevelManager and are reported one-based; for example,
        // district index 0 is sent as 1.
        AnalyticsSubmitter.Instance.Submit(new IAPAnalyticsEvent("IAP_Cancelled", new AnalyticsAttributes.ISessionID[]
        {
            new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
            new AnalyticsAttributes.LocalCurrency(LocaleManager.CurrentRegion.CurrencySymbol),
            new AnalyticsAttributes.LocalCost((double)price),
            new AnalyticsAttributes.PlayerLevel(this.player.GetCurrentLevel()),
            new AnalyticsAttributes.CampaignProgress(SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.DistrictIndex + 1, SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.TowerIndex + 1, SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.FloorIndex + 1),
            new AnalyticsAttributes.TimeOfDay(now.Hour, now.Minute),
            AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
            AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,
            AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime
        }));
        FrontendIAPPurchaseFailurePanel.Display();
    }

    private void SetLabelText(GameObject labelObject, string text)
    {
        UILabel component = labelObject.GetComponent<UILabel>();
        if (component == null)
        {
            NTExtensions.LogErrorTime(string.Format("NT: IAP: Failed to find UILabel component on {0}.", labelObject.name));
            return;
        }
        component.text = text;
    }

    private void OnFriendlyAmountChanged(string newFriendlyAmount)
    {
        this.SetTextOfChildLabels();
    }

    /// <summary>
    /// Labels are matched by a name prefix built from the upper-cased currency name. With a
    /// currency that prints as Gold, labels starting Label_GOLD_AMOUNT get the description and
    /// those starting Label_GOLD_TITLE get the name. Label_MONEY_AMOUNT gets the friendly amount
    /// for any currency. ApplyABTest runs first so the texts reflect it.
    /// </summary>
    private void SetTextOfChildLabels()
    {
        if (this.itemToPurchase == null)
        {
            return;
        }
        this.itemToPurchase.ApplyABTest();
        string textForCurrency = this.itemToPurchase.Currency.ToString().ToUpperInvariant();
        UILabel[] componentsInChildren = base.GetComponentsInChildren<UILabel>();
        foreach (UILabel uilabel in componentsInChildren)
        {
            string name = uilabel.gameObject.name;
            if (name.StartsWith(string.Format("Label_{0}_AMOUNT", textForCurrency)))
            {
                uilabel.text = this.itemToPurchase.FriendlyDescription;
            }
            else if (name.StartsWith(string.Format("Label_{0}_TITLE", textForCurrency)))
            {
                uilabel.text = this.itemToPurchase.FriendlyName;
            }
            else if (name.StartsWith("Label_MONEY_AMOUNT"))
            {
                uilabel.text = this.itemToPurchase.FriendlyAmount;
            }
        }
    }

    private void StartPlayingPurchasingSound()
    {
        // Keeps the returned source so the completion handler can stop it.
        this.purchasingSoundSource = FrontendUtils.PlayLoopingSound(this.purchasingSound);
    }

    /// <summary>
    /// Does nothing if no purchase sound was started.
    /// </summary>
    private void StopPlayingPurchasingSound()
    {
        if (this.purchasingSoundSource != null)
        {
            FrontendUtils.StopLoopingSound(this.purchasingSoundSource);
        }
    }
}
