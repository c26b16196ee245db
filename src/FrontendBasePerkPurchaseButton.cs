/*
 * Base class for shop buttons that buy a consumable perk. Subclasses supply the price, group,
 * item, analytics hooks and ApplyPurchase, and this class runs the purchase and plays success or
 * failure feedback. There are two purchase paths. DoPurchase finishes in one call: it spends a
 * stored free use if the player has one, otherwise it charges the local balance, then applies the
 * item and submits analytics. For the network path, the result of IfNeedGoNet is passed to the
 * DoPurchaseIfneedNet coroutine. Both paths read player and isCoins, which this class never
 * assigns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class FrontendBasePerkPurchaseButton : MonoBehaviour
{
    /// <summary>
    /// Volume and pitch used for the success and failure clips.
    /// </summary>
    public float volume = 1f;
    public float pitch = 1f;
    public FrontendDelayTrigger delay = new FrontendDelayTrigger();
    public const int maxWeaponAmmo = 10;

    /// <summary>
    /// When set, this object keeps a stock of free uses for the perk. Its UGCperkItem keys the
    /// player's count, and OnChangeNumber and MoneylabelshowOrNOT are called after each change to
    /// that count.
    /// </summary>
    public five_perks UGC_Perk_TimesJudge ;
    
    protected FrontendBasePerkPurchaseButton()
        : base()
    {
    }

    /// <summary>
    /// Each feedback piece is optional; a missing clip or effect is skipped.
    /// </summary>
    private void OnSuccess()
    {
        if (this.purchaseSuccessAudio != null)
        {
            NGUITools.PlaySound(this.purchaseSuccessAudio, this.volume, this.pitch);
        }
        if (this.purchaseEffect != null)
        {
            FrontendUtils.PlayParticleEffect(this.purchaseEffect);
        }
    }
    /// <summary>
    /// Plays the optional failure clip, then shows the panel for the currency that ran short: coins
    /// when isCoins is true, gold otherwise.
    /// </summary>
    protected void OnFailure()
    {
        if (this.purchaseFailureAudio != null)
        {
            NGUITools.PlaySound(this.purchaseFailureAudio, this.volume, this.pitch);
        }
        if (this.isCoins)
        {
            FrontendCoinFailurePanel.Display();
        }
        else
        {
            FrontendGoldFailurePanel.Display();
        }
    }

    public abstract int GetPrice();

    protected abstract CustomisationMgr.ConsumableGroup GetGroup();

    protected abstract CustomisationMgr.ConsumableType GetItem();

    protected abstract void CollectAnalytics();

    protected abstract void SubmitAnalytics();

    /// <summary>
    /// Implementations report the outcome through success. Callers set it to false beforehand, so
    /// an implementation that never assigns it counts as a failure.
    /// </summary>
    protected abstract void ApplyPurchase(CustomisationMgr.ConsumableType consumableType, ref bool success);
    
    /// <summary>
    /// Returns false in two cases: the perk refills ammo but no weapon is equipped, or a stored
    /// free use was available and is spent here, with its labels refreshed. True means the purchase
    /// has to be charged over the network.
    /// </summary>
    protected bool IfNeedGoNet()
    {
        if (this.GetGroup().effect == CustomisationMgr.ConsumedEffect.Ammo && !this.player.HasEquippedWeapon())
        {
            return false;
        }

        bool ShuaiXxiObtained = false;
        if (UGC_Perk_TimesJudge != null )
        {
            if (player.GetFivePerks(UGC_Perk_TimesJudge.UGCperkItem)>0)
            {
                ShuaiXxiObtained = player.UseFivePerks(UGC_Perk_TimesJudge.UGCperkItem);

                UGC_Perk_TimesJudge.OnChangeNumber();
                UGC_Perk_TimesJudge.MoneylabelshowOrNOT();
                return false;
            }
        }
        return true;
    }
    
     /// <summary>
     /// Coroutine; start it with StartCoroutine, passing the result of IfNeedGoNet.
     /// </summary>
     protected IEnumerator DoPurchaseIfneedNet(bool ifneedNet)
    {
         if (ifneedNet)
         {
             int price = this.GetPrice();
             // Waits for the network charge to finish before reading player.IFHaveErrorOnNet. On
             // an error only a log line is written, and nothing is charged locally or applied.
             yield return StartCoroutine(player.ConnectTheNetTOdelMoney("userud", "chanel", "REDUCE", isCoins ? "coin" : "gold", price));
             if (player.IFHaveErrorOnNet)
             {
                 Debug.Log("There HaveIE error   这里有一个bug  问题 " + player.NETErrorMessage);
             }
             else
             {
                 Debug.Log("够买的特效  联网验证  成功了" + player.NETErrorMessage);
                 // After the server accepts, the same price is also deducted from the local
                 // balance.
                 this.player.AttemptPurchase(price, this.isCoins, false);
                 if (UGC_Perk_TimesJudge != null)
                 {
                     // With a free-use tracker present, the bought item is stored as one use (the
                     // count is set to 1) instead of being applied now, and the block below is
                     // skipped.
                     this.player.SetFivePerks((int)UGC_Perk_TimesJudge.UGCperkItem, 1);
                     UGC_Perk_TimesJudge.OnChangeNumber();
                     UGC_Perk_TimesJudge.MoneylabelshowOrNOT();
                 }
             }
         }



         // Applies the item when no network step ran, or when the network step succeeded for a
         // perk without a free-use tracker. Because of the short-circuit, the error flag is not
         // read when ifneedNet is false.
         if (!ifneedNet || (!player.IFHaveErrorOnNet && UGC_Perk_TimesJudge == null))
         {

             CustomisationMgr.ConsumableType consumableType = this.GetItem();
             Debug.Log("这里是所有的增强的独特的SwriveID  " + consumableType.swrveID);
             // In Endless levels the perk's swrveID is added to EndLessPerks, and both its coin
             // price and its gold price are added to the run totals, whichever currency was used.
             if (SingletonBehaviour<LevelManager>.Instance.CurrentLevelType == LevelType.Endless)
             {
                 SingletonBehaviour<AutoCtrol>.Instance.EndLessPerks += consumableType.swrveID;
                 SingletonBehaviour<AutoCtrol>.Instance.CoinUseInEndless += consumableType.coinPrice;
                 SingletonBehaviour<AutoCtrol>.Instance.GoldUseInEndless += consumableType.goldPrice;
             }
             bool success = false;
             this.ApplyPurchase(consumableType, ref success);
             if (success)
             {
                 this.OnSuccess();
             }
             else
             {
                 this.OnFailure();
             }

             yield return null;
         }
     
     }
    
    /// <summary>
    /// Synchronous purchase. Returns true only when the item was paid for (or a free use was spent)
    /// and ApplyPurchase reported success. An ammo perk with no equipped weapon returns false
    /// without any failure feedback.
    /// </summary>
    protected bool DoPurchase()
    {
        if (this.GetGroup().effect == CustomisationMgr.ConsumedEffect.Ammo && !this.player.HasEquippedWeapon())
        {
            return false;
        }

        bool ShuaiXxiObtained = false;
        int price = 0;
        // price stays 0 when a free use is spent, so analytics records a zero cost for that
        // purchase.
        if (UGC_Perk_TimesJudge != null && player.GetFivePerks(UGC_Perk_TimesJudge.UGCperkItem) > 0)
        {
            ShuaiXxiObtained = player.UseFivePerks(UGC_Perk_TimesJudge.UGCperkItem);
            
            UGC_Perk_TimesJudge.OnChangeNumber();
            UGC_Perk_TimesJudge.MoneylabelshowOrNOT();
        }
        else
        {
            price = this.GetPrice();
            // If AttemptPurchase returns false, the flow falls through to OnFailure, which shows
            // the coin or gold failure panel.
            ShuaiXxiObtained = this.player.AttemptPurchase(price, this.isCoins, false);
        }
        
        
        if (ShuaiXxiObtained)
        {
            CustomisationMgr.ConsumableType consumableType = this.GetItem();
            Debug.Log("这里是所有的增强的独特的SwriveID  " + consumableType.swrveID);
            bool success = false;
            this.ApplyPurchase(consumableType, ref success);
            if (success)
            {
                this.OnSuccess();

                // One-shot ammo purchases are reported under the fixed id PRK_AMMO instead of the
                // item's own swrveID.
                if (this.GetGroup().effect == CustomisationMgr.ConsumedEffect.Ammo && this.IsOneShot)
                {
                    AnalyticsSubmitter.Instance.SubmitAnyPurchase(AnalyticsSubmitter.PurchaseStatType.Perk_Any, "PRK_AMMO", 1, this.isCoins, price, AnalyticsAttributes.PurchaseOriginType.OriginType.Shop, false);
                }
                else
                {
                    AnalyticsSubmitter.Instance.SubmitAnyPurchase(AnalyticsSubmitter.PurchaseStatType.Perk_Any, consumableType.swrveID, 1, this.isCoins, price, AnalyticsAttributes.PurchaseOriginType.OriginType.Shop, false);
                }
                return true;
            }
            else
            {
                this.OnFailure();
                return false;
            }
        }
        else
        {
            this.OnFailure();
            return false;
        }
    }

    public AudioClip purchaseSuccessAudio;

    public AudioClip purchaseFailureAudio;

    public float purchaseSoundDelay;

    public ParticleSystem purchaseEffect;

    protected List<CustomisationMgr.ConsumableGroup> oneShotPerks;

    protected CustomisationMapData mData;

    protected CustomisationPlayer player;

    public PlayMakerFSM fsm;

    /// <summary>
    /// Chooses the currency: true charges coins, false charges gold. It also decides which failure
    /// panel OnFailure shows.
    /// </summary>
    protected bool isCoins;

    public bool IsOneShot;

    /// <summary>
    /// Loads the equipped weapon's purchase clip by resource path each time it plays. When nothing
    /// loads from that path, no sound plays.
    /// </summary>
    private void PlayPurchaseAmmoSound()
    {
        string equippedWeaponPurchseAudio = this.player.GetEquippedWeaponPurchseAudio(true);
        UnityEngine.Object @object = Resources.Load(equippedWeaponPurchseAudio);
        if (@object != null)
        {
            NGUITools.PlaySound(@object as AudioClip);
        }
    }
}
