/*
 * Buys a supplies item in two stages. A click arms the delay, and once the delay fires Update
 * starts a coroutine. The coroutine checks price, stock and funds, waits for the server spend,
 * then asks the mediator to complete the purchase. Any failed step plays the failure sound and
 * opens the coin or gold panel.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Buys one supplies row with coins or gold: funds check, the spend on the server's ledger, then the
/// purchase through the mediator; failure shows the coin or gold panel.
/// </summary>
public class FrontendConsumablesPurchaseButton : MonoBehaviour, IFrontendPurchaseButton
{
	public Frontend.PaymentMethod paymentMethod = Frontend.PaymentMethod.Coins;
	public AudioClip purchaseSuccessAudio;
	public AudioClip purchaseFailureAudio;
	public float volume = 1f;
	public float pitch = 1f;
	public FrontendDelayTrigger delay = new FrontendDelayTrigger();

	/// <summary>
	/// -1 means unset, which the mediator treats as no item, so the purchase fails.
	/// </summary>
	int itemIndex = -1;

	public void SetInfo(int inItemIndex)
	{
		itemIndex = inItemIndex;
	}

	public void SetPaymentMethod(Frontend.PaymentMethod inPaymentMethod)
	{
		paymentMethod = inPaymentMethod;
	}

	void OnClick()
	{
		delay.Set();
	}

	void Update()
	{
		if (delay.IsTriggered())
		{
			StartCoroutine(Trigger());
		}
	}

	IEnumerator Trigger()
	{
		// Resetting first stops the next Update from starting a second coroutine.
		delay.Reset();
		FrontendConsumablesMediator mediator = FrontendConsumablesMediator.GetFromCustomisationCentral();
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		// Anything other than Coins, Stars included, is charged in gold.
		bool isCoins = paymentMethod == Frontend.PaymentMethod.Coins;
		int price = mediator.GetMoneyPrice(isCoins, itemIndex, false);
		if (price >= 0 && mediator.CanBeBought(itemIndex) && player.CheckIfCanPurchase(price, isCoins, false, mediator.GetSwrveID(itemIndex)))
		{
			yield return StartCoroutine(player.ConnectTheNetTOdelMoney(mediator.GetSwrveID(itemIndex), "channel", "REDUCE", isCoins ? "coin" : "gold", price));
			// The mediator charges only if the server reported no error.
			if (!player.IFHaveErrorOnNet && mediator.RequestPurchase(isCoins, itemIndex))
			{
				if (purchaseSuccessAudio != null)
				{
					NGUITools.PlaySound(purchaseSuccessAudio, volume, pitch);
				}
				yield break;
			}
		}
		// Reached by every path that does not yield break.
		if (purchaseFailureAudio != null)
		{
			NGUITools.PlaySound(purchaseFailureAudio, volume, pitch);
		}
		if (isCoins)
		{
			FrontendCoinFailurePanel.Display();
		}
		else
		{
			FrontendGoldFailurePanel.Display();
		}
	}
}
