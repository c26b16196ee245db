/*
 * Exposes daily gift details as read-only properties. There are three descriptions and icons taken
 * from CustomisationMgr's gift list, plus availability, claiming and loading flags read straight
 * from FriendTrackerProxy. Awake caches the manager and subscribes to the proxy's gift claim
 * events, which become named events on the assigned PlayMaker FSM; OnDestroy unsubscribes.
 */
using System;
using UnityEngine;

public class GiftDetailsContainer
     : MonoBehaviour
{
    //~~ Public Properties ~~//
    public string Gift1Description
    {
        get
        {
            return GetDescriptionString(0);
        }
    }
    
    public string Gift2Description
    {
        get
        {
            return GetDescriptionString(1);
        }
    }
    
    public string Gift3Description
    {
        get
        {
            return GetDescriptionString(2);
        }

    }

    public string Gift1Icon
    {
        get
        {
            return GetIcon(0);
        }
    }

    public string Gift2Icon
    {
        get
        {
            return GetIcon(1);
        }
    }

    public string Gift3Icon
    {
        get
        {
            return GetIcon(2);
        }
    }


    public bool Gift1Available
    {
        get
        {
            return SingletonBehaviour<FriendTrackerProxy>.Instance.Gift1Available;
        }
    }

    public bool Gift2Available
    {
        get
        {
            return SingletonBehaviour<FriendTrackerProxy>.Instance.Gift2Available;
        }
    }

    public bool Gift3Available
    {
        get
        {
            return SingletonBehaviour<FriendTrackerProxy>.Instance.Gift3Available;
        }
    }


    public bool Gift1Claiming
    {
        get
        {
            return SingletonBehaviour<FriendTrackerProxy>.Instance.Gift1Claiming;
        }
    }
    
    public bool Gift2Claiming
    {
        get
        {
            return SingletonBehaviour<FriendTrackerProxy>.Instance.Gift2Claiming;
        }
    }

    public bool Gift3Claiming
    {
        get
        {
            return SingletonBehaviour<FriendTrackerProxy>.Instance.Gift3Claiming;
        }
    }


    public bool IsRequestingLocalPlayerProgress
    {
        get
        {
            return SingletonBehaviour<FriendTrackerProxy>.Instance.IsRequestingLocalPlayerProgress;
        }
    }

    //~~ Private Methods ~~//

    private string GetDescriptionString(int whichGift)
    {
        // Slots beyond the configured gift list get an empty description instead of an exception.
        if(whichGift >= cMgr.allGiftItems.Count)
        {
            return string.Empty;
        }

        CustomisationMgr.GiftItem giftItem = cMgr.allGiftItems[whichGift];
        if(giftItem.category == CustomisationMgr.GiftCategory.Perk)
        {
            CustomisationMgr.ConsumableGroup consumableGroup;
            CustomisationMgr.ConsumableType consumableType;
            // Perk gifts look up their consumable by specificID and show its localised short name,
            // keyed as localisationKey plus "ShortName". If no consumable matches, the method
            // falls through to an empty string.
            if(cMgr.FindConsumableTypeAndGroup(giftItem.specificID, 
                    out consumableType, out consumableGroup))
            {
                return Localization.instance.Get(consumableType.localisationKey + "ShortName");
            }   
        }
        else if(giftItem.category == CustomisationMgr.GiftCategory.Cash)
        {
            // The n0 format groups thousands and drops decimals, so 12500 becomes "12,500" in an
            // English culture. The string ends with NGUI's [-] tag, and cash and gold differ only
            // in the leading symbol.
            return "{" + string.Format("{0:n0}", giftItem.amount) + "[-]";
        }
        else if(giftItem.category == CustomisationMgr.GiftCategory.Gold)
        {
            return "^" + string.Format("{0:n0}", giftItem.amount) + "[-]";
        }

        // Any other category gets no description.
        return string.Empty;
    }

    private string GetIcon(int whichGift)
    {
        if(whichGift >= cMgr.allGiftItems.Count)
        {
            return string.Empty;
        }

        CustomisationMgr.GiftItem giftItem = cMgr.allGiftItems[whichGift];
        // The icon name is passed through exactly as stored on the gift item.
        return giftItem.icon;
    }

    //~~ Public Methods ~~//

    public void RequestLocalPlayerProgress()
    {
        SingletonBehaviour<FriendTrackerProxy>.Instance.LoadLocalPlayerProgress();
    }

    //~~ Private Methods ~~//
    private void Awake()
    {
        cMgr = CustomisationMgr.GetFromCustomisationCentral();
        // Handlers are attached to the proxy singleton and must be removed in OnDestroy, or the
        // proxy keeps calling into this destroyed component.
        SingletonBehaviour<FriendTrackerProxy>.Instance.OnGiftClaimSuccess += GiftClaimSucceeded;
        SingletonBehaviour<FriendTrackerProxy>.Instance.OnGiftClaimFail += GiftClaimFailed;
    }

    private void OnDestroy()
    {
        // The proxy may already be gone during teardown, in which case there is nothing to
        // unsubscribe from.
        if(SingletonBehaviour<FriendTrackerProxy>.Instance==null)
        {
            return;
        }

        SingletonBehaviour<FriendTrackerProxy>.Instance.OnGiftClaimSuccess -= GiftClaimSucceeded;
        SingletonBehaviour<FriendTrackerProxy>.Instance.OnGiftClaimFail -= GiftClaimFailed;
    }

    private void GiftClaimSucceeded(int whichGift)
    {
        // Claim results are passed on only when an FSM is assigned, and the gift index is not
        // forwarded.
        if(fsm != null)
        {
            fsm.Fsm.Event("GiftClaimSucceeded");
        }
    }

    private void GiftClaimFailed(int whichGift)
    {
        if(fsm != null)
        {
            fsm.Fsm.Event("GiftClaimFailed");
        }
    }

    //~~ Data Members ~~//
    public PlayMakerFSM fsm;
    /// <summary>
    /// Cached in Awake; the description and icon lookups depend on it.
    /// </summary>
    private CustomisationMgr cMgr;
}
