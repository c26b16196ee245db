/*
 * Opens a purchase dialogue for a one-shot item after a click, once the click delay has elapsed.
 * If this object is disabled while a click is still pending, the dialogue opens at once. When the
 * dialogue opens, it is activated and searched for purchase-button components. Weapon, gear,
 * consumable and dojo buttons only cause an error to be logged. A one-shot button is given the
 * payment kind and item index, and its price is passed to the dialogue's own FrontendPriceDisplay.
 */
using UnityEngine;
using SmoothMoves;

public class FrontendEnablePurchaseDialogue : MonoBehaviour 
{
    public UIPanel purchaseDialogue;

    public Frontend.PaymentMethod paymentMethod;
    public CustomisationMgr.DojoSkillData.SkillType whichSkill;
    public int itemIndex = -1;
    public FrontendDelayTrigger delay = new FrontendDelayTrigger();

    private void Update()
    {
        if (delay.IsTriggered())
        {
            Trigger();
        }
    }

    private void OnClick()
    {
        delay.Set();
    }

    /// <summary>
    /// Firing a pending request here stops a click from being lost when the button is hidden before
    /// the delay runs out.
    /// </summary>
    private void OnDisable()
    {
        if (delay.IsSet())
        {
            Trigger();
        }
    }

    private void Trigger()
    {
        // Resetting first clears the pending state, so neither Update nor OnDisable fires a second
        // time for the same click.
        delay.Reset();
        NGUITools.SetActive(purchaseDialogue.gameObject, true);

        // Only Coins counts as currency here; Stars and any other method pass false to SetInfo and
        // SetPrice.
        bool inCurrency = paymentMethod == Frontend.PaymentMethod.Coins;
        bool IsStarPayment = paymentMethod == Frontend.PaymentMethod.Stars;
        // Stays 0 when the dialogue has no one-shot button, so the price display then shows 0.
        int count = 0;

        FrontendWeaponsPurchaseButton weaponsPurchaseButton = purchaseDialogue.GetComponentInChildren<FrontendWeaponsPurchaseButton>();
        if(weaponsPurchaseButton)
        {
            (gameObject.name+" should just be a weapon purchase button rather than anything clever.").LogErrorTime();
        }

        FrontendGearPurchaseButton gearPurchaseButton = purchaseDialogue.GetComponentInChildren<FrontendGearPurchaseButton>();
        if(gearPurchaseButton)
        {
            (gameObject.name+" should just be a gear purchase button rather than anything clever").LogErrorTime();
        }        

        FrontendConsumablesPurchaseButton consumablesPurchaseButton = purchaseDialogue.GetComponentInChildren<FrontendConsumablesPurchaseButton>();
		if (consumablesPurchaseButton)
		{
			(gameObject.name + " should just be a consumable purchase button rather than anything clever").LogErrorTime();
		}

        FrontendDojoPurchaseButton dojoPurchaseButton = purchaseDialogue.GetComponentInChildren<FrontendDojoPurchaseButton>();
		if (dojoPurchaseButton)
		{
			(gameObject.name + " should be just a dojo purchase button rather than anything clever").LogErrorTime();
		}

        FrontendOneShotPurchaseButton oneShotPurchaseButton = purchaseDialogue.GetComponentInChildren<FrontendOneShotPurchaseButton>();
        if (oneShotPurchaseButton)
        {
            // SetInfo runs before GetPrice, so the price read back matches the currency and the
            // item index given here.
            oneShotPurchaseButton.SetInfo(inCurrency, itemIndex);
            count = oneShotPurchaseButton.GetPrice();
        }
       
        // Looked up on the dialogue's own object, not on its children, unlike the buttons above.
        FrontendPriceDisplay priceDisplay = purchaseDialogue.gameObject.GetComponent <FrontendPriceDisplay>();
        if (priceDisplay)
        {
            priceDisplay.SetPrice(count, inCurrency, false);
        }
        else
        {
            ("Expected that the Purchase Dialogue \"" + purchaseDialogue.gameObject.name + "\" would have a FrontendPriceDisplay component").LogErrorTime();
        }
    }
 }
