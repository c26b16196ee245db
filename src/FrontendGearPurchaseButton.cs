/*
 * Buy button that ignores repeat clicks, waits for a delay, then checks funds with the persistent
 * player. If the funds suffice, it runs the mediator's network wait and purchase request;
 * otherwise it shows a coin or gold failure panel. A click sets ifconnect and arms the delay.
 * Update starts Trigger when the delay fires, and OnDisable starts it if the click is still
 * pending. Trigger clears ifconnect in both branches so the next click is accepted. On success a
 * general sound plays at once, and a gear-type sound follows after contextSpecificSoundDelay
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class FrontendGearPurchaseButton : MonoBehaviour
{
	/// <summary>
	/// Captured when the purchase succeeds, so that PlayGearSpecificSound, run later through
	/// Invoke, knows which gear type was bought.
	/// </summary>
	private CustomisationPlayer.GearType justBoughtGearType;
	public AudioClip purchaseSuccessAudio;
	public AudioClip purchaseFailureAudio;
	public AudioClip purchaseClothingAudio;
	public AudioClip purchaseTattooAudio;
	public AudioClip purchaseAccessoryAudio;
	public float contextSpecificSoundDelay;

	public Frontend.PaymentMethod paymentMethod = Frontend.PaymentMethod.Coins;

	public float volume = 1.0f;
	public float pitch = 1.0f;

	public PlayMakerFSM UnityTutorialFsm;//unity教程

	/// <summary>
	/// Set on click and cleared only inside Trigger, so clicks made while a purchase is pending are
	/// ignored.
	/// </summary>
	private bool ifconnect;//防止快速点击

	public FrontendDelayTrigger delay = new FrontendDelayTrigger();

	void Awake()
	{
		ifconnect = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (delay.IsTriggered())
		{
			StartCoroutine(Trigger());
		}
	}

	void OnClick()
	{
		if (ifconnect == true) {
			return;
		}
		
		ifconnect = true;
		// Arming the delay instead of buying directly leaves the purchase to Update once the delay
		// fires.
		delay.Set();
	}

	void OnDisable()
	{
		// Starts the purchase now if a click is still pending when the component is disabled,
		// because Update no longer runs.
		if (delay.IsSet())
		{
			StartCoroutine(Trigger());
		}
	}

	IEnumerator Trigger()
	{
		// Clears the delay first so Update does not start a second coroutine while this one is
		// waiting.
		delay.Reset();
		FrontendGearMediator mediator = FrontendGearMediator.GetFromCustomisationCentral();
		// Coins and Stars each map to one flag, and any other payment method leaves both false.
		// The same pair of flags is passed to the funds check, the wait and the request.
		int GetPrice = mediator.GetMoneyPrice(paymentMethod == Frontend.PaymentMethod.Coins, paymentMethod == Frontend.PaymentMethod.Stars);
		if (CustomisationPlayer.GetPersistentInstance().CheckIfCanPurchase(GetPrice, paymentMethod == Frontend.PaymentMethod.Coins, paymentMethod == Frontend.PaymentMethod.Stars, string.Empty))
		{
			//wait until asyn, if all connection success then break
			yield return StartCoroutine(mediator.WaitWwwMessage(paymentMethod == Frontend.PaymentMethod.Coins, paymentMethod == Frontend.PaymentMethod.Stars));
			// Click handling resumes only after the mediator's wait has finished.
			ifconnect = false;
			// Both sounds are skipped when no success clip is assigned, even if the request
			// succeeds.
			if (mediator.RequestPurchase(paymentMethod == Frontend.PaymentMethod.Coins, paymentMethod == Frontend.PaymentMethod.Stars) && (purchaseSuccessAudio != null))
			{
				NGUITools.PlaySound(purchaseSuccessAudio, volume, pitch);
				this.justBoughtGearType = mediator.GetCurrentGearType();
				// Invoke looks the method up by name and runs it after the delay, using the gear
				// type captured above.
				Invoke("PlayGearSpecificSound", this.contextSpecificSoundDelay);
			}
		}
		else
		{
			if (purchaseFailureAudio != null)
			{
				NGUITools.PlaySound(purchaseFailureAudio, volume, pitch);
			}

			// Every method other than Coins, Stars included, shows the gold failure panel.
			if (paymentMethod == Frontend.PaymentMethod.Coins)
			{
				FrontendCoinFailurePanel.Display();
			}
			else
			{
				FrontendGoldFailurePanel.Display();
			}
			
			ifconnect = false;
		}
		
		// Runs after either branch, telling the tutorial FSM that the buy button was used.
		if(UnityTutorialFsm != null)
		{
			UnityTutorialFsm.Fsm.SendEventToFsmOnGameObject(UnityTutorialFsm.gameObject,"MainController","UnityBuyVestClick");
		}
		
		yield return null;
	}

	void PlayGearSpecificSound()
	{
		// Gear types other than the three listed play no extra sound.
		switch (this.justBoughtGearType)
		{
			default:
				break;

			case CustomisationPlayer.GearType.Accessories:
				FrontendUtils.PlayAdditionalOneShotSound(purchaseAccessoryAudio);
				break;

			case CustomisationPlayer.GearType.Clothing:
				FrontendUtils.PlayAdditionalOneShotSound(purchaseClothingAudio);
				break;

			case CustomisationPlayer.GearType.Tattoos:
				FrontendUtils.PlayAdditionalOneShotSound(purchaseTattooAudio);
				break;
		}
	}
}
