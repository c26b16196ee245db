/*
 * Runs a shop purchase for the FrontendItem set through item. OnClick only arms the delay trigger.
 * Update runs Trigger once that trigger fires, and OnDisable runs Trigger at once if the button is
 * disabled while armed. Trigger asks the player whether the price can be paid, then starts a
 * coroutine that waits on the player's network step. When that step sets no error, DoPurchase
 * charges the currency, calls item.Buy and plays success or failure feedback. mData and player are
 * fetched in Start, so they are set before any Update-driven purchase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FrontendPurchaseButton : MonoBehaviour
{
    
	protected CustomisationMapData mData;
	protected CustomisationPlayer player;
    public ParticleSystem purchaseEffect;	
    public AudioClip purchaseSuccessAudio;	
	public AudioClip purchaseFailureAudio;
	public float purchaseSoundDelay;
    public PlayMakerFSM fsm;
    private bool ifconnecting;
	
	public FrontendItem item
	{
		private get; set;
	}
	
	public float volume = 1f;
	public float pitch = 1f;

	public FrontendDelayTrigger delay = new FrontendDelayTrigger();
	
	void Start()
	{
        ifconnecting = false;
		mData = CustomisationMapData.GetPersistentInstance();
		player = CustomisationPlayer.GetPersistentInstance();
	}
	
	void Update()
	{
		if( delay.IsTriggered() )
		{
			Trigger();
		}
	}
	
	public void OnClick()
	{
		delay.Set();
	}
	
	void OnDisable()
	{
		// A pending click is not dropped when the object is disabled; the purchase runs
		// immediately instead of waiting for the delay.
		if( delay.IsSet() )
		{
			Trigger();
		}
	}
	
	void OnSuccess()
	{
		if( purchaseSuccessAudio != null )
		{
			NGUITools.PlaySound( purchaseSuccessAudio, volume, pitch );
		}
		if( purchaseEffect != null )
		{
			FrontendUtils.PlayParticleEffect( purchaseEffect );
		}
	}
	
	void OnFailure()
	{
		if( purchaseFailureAudio != null )
		{
			NGUITools.PlaySound( purchaseFailureAudio, volume, pitch );
		}
 		// Coin and gold shortfalls each open their own panel, while real-money and unknown
 		// currencies only get the failure sound.
 		switch(item.TypeOfCurrency)
		{
		case FrontendItem.CURRENCY_COINS:
			FrontendCoinFailurePanel.Display();
			break;
		case FrontendItem.CURRENCY_GOLD:
			FrontendGoldFailurePanel.Display();
			break;
		case FrontendItem.CURRENCY_REALMONEY:
			break;	
			
		default:
			break;
		}
	}
	
	void Trigger()
	{
		// The trigger is cleared first so a later Update does not run the same click again.
		delay.Reset();
		if( item.IsPurchasable == false )
		{
			return;
		}
		if( item.IsPurchasable == false )
		{
			return;
		}
        Debug.Log("这里是礼包的SwriveID" + item.GetSwriveID());
        //connect test
        bool thepurchastwillsucceed = player.CheckIfCanPurchase((int)item.Price, (item.TypeOfCurrency == 0) ? true : false, false, item.GetSwriveID());
        if (thepurchastwillsucceed)
        {
            StartCoroutine(ConnectTheNet());
        }
        else
        {
            OnFailure();
            return;
        }
	}

    private IEnumerator ConnectTheNet()
    {
        yield return StartCoroutine(player.GoNetToTestBuy("url", item.GetSwriveID(), (item.TypeOfCurrency == 0) ? "coin" : "gold", "chaenl", 1f));
        // DoPurchase runs only when the network step reported no error; otherwise the coroutine
        // ends with no success or failure feedback.
        if (player.IFHaveErrorOnNet == false)
        {
            //then really do the brusiness
            bool success = DoPurchase();
            if (success && fsm != null)
            {
                // The FSM event is sent only when both the currency charge and item.Buy succeeded.
                fsm.Fsm.Event("OnPurchaseSucceeded");
            }
        }
    }

	protected bool DoPurchase()
	{
		bool success = false;
		switch(item.TypeOfCurrency)
		{
		case FrontendItem.CURRENCY_COINS:
			// The bool selects which balance AttemptPurchase charges: true for coins, false for
			// gold.
			success = player.AttemptPurchase((int)item.Price,true);
			break;
		case FrontendItem.CURRENCY_GOLD:
			success = player.AttemptPurchase((int)item.Price,false);
			break;
		case FrontendItem.CURRENCY_REALMONEY:
			NTExtensions.LogErrorTime("Uh oh you are trying to buy an item with real money but this is not supported yet");
			break;
		default:
			NTExtensions.LogErrorTime("You are trying to buy something with a type of currency that I do not know");
			break;			
		}

		// item.Buy runs only after the charge succeeds, and a false result from either step ends
		// in OnFailure.
		if (success)
		{
			bool didPurchase = item.Buy();
			if( didPurchase )
			{
				OnSuccess();
				return true;
			}
			else
			{
				OnFailure();
				return false;
			}
		}
		else
		{
			OnFailure();
			return false;
		}
	}
	
	
}
