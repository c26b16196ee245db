/*
 * A buy button for a weapon item that runs the purchase after a delay. A click arms a
 * FrontendDelayTrigger and blocks further clicks. When the delay fires in Update, or if the button
 * is disabled while armed, the Trigger coroutine checks affordability and waits on the mediator's
 * network request. Only if no network error is flagged does it ask the mediator to complete the
 * purchase. Success plays a sound and clicks a queued tutorial-finish object; an unaffordable item
 * plays a failure sound and shows a coin or gold failure panel.
 */
using UnityEngine;
using System.Collections;

public class FrontendWeaponsPurchaseButton : MonoBehaviour, IFrontendPurchaseButton 
{
	public AudioClip purchaseSuccessAudio;
	public AudioClip purchaseFailureAudio;
	public float volume = 1.0f;
	public float pitch = 1.0f;
	public float equipSoundDelay;

	public Frontend.PaymentMethod paymentMethod = Frontend.PaymentMethod.Coins;
	public FrontendDelayTrigger delay;
	private GameObject onPurchaseCompleteTutorial;
	/// <summary>
	/// Set by a click and cleared once Trigger has an outcome, so repeated taps during the delay or
	/// the network wait start only one purchase.
	/// </summary>
	bool ifconnect;

	/// <summary>
	/// Stays -1 until SetItemIndex is called, and is passed unchanged to every mediator pricing and
	/// purchase call.
	/// </summary>
	private int itemIndex = -1;
	public void SetItemIndex( int inItemIndex )
	{
		itemIndex = inItemIndex;
	}
	
	void Awake()
	{
		ifconnect = false;
	}

	void Update()
	{
		if (delay.IsTriggered())
		{
			StartCoroutine( Trigger() );
		}
	}

	void OnClick()
	{
		if (ifconnect)
			return;
		ifconnect = true;
		delay.Set();
	}	
	
	void OnDisable()
	{
		// Disabling while armed runs the purchase now, so an armed purchase is not dropped when
		// the button is hidden.
		if (delay.IsSet())
		{
			StartCoroutine( Trigger() );
		}
	}

	IEnumerator Trigger()
	{
		// Resetting first stops Update from starting a second coroutine on the next frame.
		delay.Reset();
		FrontendWeaponsMediator WeaponMeator = FrontendWeaponsMediator.GetFromCustomisationCentral();
		CustomisationPlayer cPlayer = CustomisationPlayer.GetPersistentInstance();
		// The payment method becomes two flags, coins and stars. The same flag pair and itemIndex
		// go to the price, affordability, network and purchase calls.
		int GetPrice = WeaponMeator.GetMoneyPrice(paymentMethod == Frontend.PaymentMethod.Coins, itemIndex, paymentMethod == Frontend.PaymentMethod.Stars, false);
		if (cPlayer.CheckIfCanPurchase(GetPrice,paymentMethod ==Frontend.PaymentMethod.Coins,paymentMethod ==Frontend.PaymentMethod.Stars, string.Empty))
		{
			// Waits for the mediator's network exchange to finish before the player's error flag
			// is read.
			yield return StartCoroutine(WeaponMeator.WaitGetWWWmessage(paymentMethod == Frontend.PaymentMethod.Coins, itemIndex, equipSoundDelay, paymentMethod == Frontend.PaymentMethod.Stars, false ));	
			ifconnect = false;
			if(cPlayer.IFHaveErrorOnNet==false)
			{			
				FrontendWeaponsMediator.PurchaseResult purchaseAttemptResult = WeaponMeator.RequestPurchase(paymentMethod == Frontend.PaymentMethod.Coins, itemIndex, equipSoundDelay, paymentMethod == Frontend.PaymentMethod.Stars, false);
				if (purchaseAttemptResult == FrontendWeaponsMediator.PurchaseResult.Success)
				{
					if (purchaseSuccessAudio != null)
					{
						NGUITools.PlaySound(purchaseSuccessAudio, volume, pitch);
					}
					
					if (onPurchaseCompleteTutorial != null)
					{
						onPurchaseCompleteTutorial.SendMessage( "OnClick" );
					}
				}
			}
			else
			{
				Debug.Log("这里有网络问题"+cPlayer.NETErrorMessage);
			}			
		}
		else
		{
			ifconnect = false;
			if (purchaseFailureAudio != null)
			{
				NGUITools.PlaySound(purchaseFailureAudio, volume, pitch);
			}
			// Any payment method other than coins shows the gold failure panel.
			FrontendWeaponsMediator.PurchaseResult purchaseAttemptResult = FrontendWeaponsMediator.PurchaseResult.Fail_NotEnoughCash;
			if (purchaseAttemptResult == FrontendWeaponsMediator.PurchaseResult.Fail_NotEnoughCash)
			{
				if (paymentMethod == Frontend.PaymentMethod.Coins)
				{
					FrontendCoinFailurePanel.Display();
				}
				else
				{
					FrontendGoldFailurePanel.Display();
				}
			}	
			
			yield return null;			
		}
	}

	#region IFrontendPurchaseButton implementation
	public void SetPaymentMethod (Frontend.PaymentMethod inPaymentMethod)
	{
		paymentMethod = inPaymentMethod;
	}
	#endregion	
	#region Tutorial related code
	/// <summary>
	/// Stores the object that is sent OnClick after a successful purchase. Setting it a second time
	/// logs an error but still replaces it.
	/// </summary>
	public void QueueWeaponPurchaseTutorialFinish( GameObject onPurchaseTutorialFinish )
	{
		if (onPurchaseCompleteTutorial != null)
		{
			NTExtensions.LogErrorTime("Don't expect the tutorial finish trigger to be set twice.");
		}
		
		onPurchaseCompleteTutorial = onPurchaseTutorialFinish;
	}
	#endregion
}
