/*
 * Handles a click on an ammo purchase button. The click arms a delay; once the delay fires, or the
 * button is disabled while armed, a coroutine checks the price against the player's funds. If the
 * player can pay, it waits for the mediator's network step, requests the purchase and plays a
 * sound on success. If funds are short, it plays the failure sound and opens the coin or gold
 * shortfall panel. SetInfo must be called first to choose the item and currency.
 */
using System.Collections;
using UnityEngine;

public class FrontendAmmoPurchaseButton : MonoBehaviour
{
    public FrontendWeaponsMediator mediator;

    //Sound the button makes when pressed / when purchase is complete (sound is call by wardrobe)...
    public AudioClip purchaseSuccessAudio;
    public AudioClip purchaseFailureAudio;
    public float volume = 1.0f;
    public float pitch = 1.0f;
    public float equipSoundDelay = 0.0f;

    public FrontendDelayTrigger delay;

    private bool isCoins = false;
    private bool isStars = false;
    /// <summary>
    /// Stays -1 until SetInfo supplies the ammo item to price and buy.
    /// </summary>
    private int itemIndex = -1;


    public void SetInfo(bool payWithCoins, int inItemIndex, bool payWithStars = false)
    {
        isCoins = payWithCoins;
        itemIndex = inItemIndex;
        isStars = payWithStars;
    }

    void Update()
    {
        if(delay.IsTriggered())
        {
            StartCoroutine(Trigger());
        }
    }

    void OnClick()
    {

        // Only arms the delay; Update starts the purchase once the delay reports triggered.
        delay.Set();
    }

    void OnDisable()
    {
        // A purchase still waiting on the delay is started now rather than dropped.
        if(delay.IsSet())
        {
            StartCoroutine(Trigger());
        }
    }

    IEnumerator Trigger()
    {
        // Reset first so that Update does not start a second coroutine on the following frames.
        delay.Reset();

        int coinPrice;
        int goldPrice;
        int starPrice;
        string Ammon_SwriveID;
        mediator.GetAmmoPrice(itemIndex,out coinPrice, out goldPrice, out starPrice, out Ammon_SwriveID);

        // The affordability check uses the coin price when it is above zero, and otherwise the
        // gold price.
        bool coins = coinPrice > 0;
        if( 
            CustomisationPlayer.GetPersistentInstance().
            CheckIfCanPurchase(coins ? coinPrice : goldPrice, isCoins,isStars, string.Empty))
        {
            // Waits for the mediator's network coroutine, then reads the outcome from
            // CustomisationPlayer's error flag.
            yield return StartCoroutine(mediator.WaitGetWWWmessage(isCoins, itemIndex, equipSoundDelay,isStars, true));
            if(!CustomisationPlayer.GetPersistentInstance().IFHaveErrorOnNet)
            {
                Debug.Log(CustomisationPlayer.GetPersistentInstance().NETErrorMessage);
            	FrontendWeaponsMediator.PurchaseResult purchaseAttemptResult
                	= mediator.RequestPurchase(isCoins, itemIndex, equipSoundDelay,isStars, true);

            	// The success sound plays only when the mediator reports Success and a clip is
            	// assigned.
            	if(purchaseAttemptResult == FrontendWeaponsMediator.PurchaseResult.Success && purchaseSuccessAudio != null)
            	{
                	NGUITools.PlaySound(purchaseSuccessAudio, volume, pitch);
            	}
            }
            else
            {
                Debug.Log(" 这是有问题的部分 在购买枪支的地方" + CustomisationPlayer.GetPersistentInstance().NETErrorMessage);
            }

            
            
        }
        else
        {
            if(purchaseFailureAudio != null)
            {
                NGUITools.PlaySound(purchaseFailureAudio, volume, pitch);
            }
               
            
            // This branch always treats the result as not enough cash, so the panel shown depends
            // only on isCoins.
            FrontendWeaponsMediator.PurchaseResult purchaseAttemptResult
                = FrontendWeaponsMediator.PurchaseResult.Fail_NotEnoughCash;

            if(purchaseAttemptResult == FrontendWeaponsMediator.PurchaseResult.Fail_NotEnoughCash)
            {
                if(isCoins)
                {
                    FrontendCoinFailurePanel.Display();
                }
                else
                {
                    FrontendGoldFailurePanel.Display();
                }
                
            }
        }

        yield return null;
    }

}
