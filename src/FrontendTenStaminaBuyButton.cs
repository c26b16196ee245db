/*
 * A buy button for ten stamina points. The click only arms delay; Update calls Trigger once the
 * delay fires, and OnDisable forces Trigger if a click is still pending. Trigger attempts the
 * purchase at the map data's ten-stamina price. Success adds 10 stamina and reports analytics. It
 * also schedules the purchase sound and plays the success effect, FSM event and audio. Failure
 * sends the failure event and audio, then opens the coin or gold failure panel to match the
 * price's currency.
 */
using UnityEngine;

public class FrontendTenStaminaBuyButton : MonoBehaviour
{
	public UnityEngine.AudioClip		purchaseSuccessAudio;
	public UnityEngine.AudioClip 		purchaseFailureAudio;
	public UnityEngine.AudioClip		purchaseAudio;
	public float		purchaseSoundDelay;
	public PlayMakerFSM fsm;
	public ParticleSystem purchaseSuccessFX;
	public FrontendDelayTrigger delay;
	public float		volume = 1f;
	public float		pitch = 1f;
	void Update()
	{		
		if (delay.IsTriggered()) Trigger();
	}
	
	void OnClick()
	{
		delay.Set();
	}
	
	void OnDisable()
	{
		// Keeps a pending purchase from being lost when the button is hidden before the delay
		// fires.
		if (delay.IsSet()) Trigger();
	}
	

	
	void Trigger()
	{
		// Cleared first so neither Update nor OnDisable can run the purchase twice.
		delay.Reset();
		
		CustomisationMapData myMapData = CustomisationMapData.GetPersistentInstance();
		CustomisationMapData.Price price = myMapData.GetTenStaminaPrice();
		CustomisationPlayer myPlayer = CustomisationPlayer.GetPersistentInstance();
		
		// Stamina is added only if AttemptPurchase succeeds.
		if (myPlayer.AttemptPurchase(price.GetAmount(), price.IsCoins(),false))
		{
			StaminaBridge.Instance.AddStamina(10);
			
			AnalyticsSubmitter.Instance.SubmitAnyPurchase(AnalyticsSubmitter.PurchaseStatType.Supply_Any, myMapData.tenStaminaItem.swrveID, 10, price.IsCoins(), price.GetAmount(), AnalyticsAttributes.PurchaseOriginType.OriginType.IGM, false);
			
			// Plays purchaseAudio after purchaseSoundDelay seconds, separately from the immediate
			// success audio.
			Invoke ("PlayPurchaseItemSound", purchaseSoundDelay);
			
			if (purchaseSuccessFX != null)
			{
				FrontendUtils.PlayParticleEffect(purchaseSuccessFX);
			}
			
			if (fsm != null)
			{
				fsm.Fsm.Event("StaminaPurchaseSuccessful");
			}
			
			if (purchaseSuccessAudio != null)
			{
				NGUITools.PlaySound(purchaseSuccessAudio,volume,pitch);
			}
		}
		else
		{
			if (fsm != null)
			{
				fsm.Fsm.Event("StaminaPurchaseFailed");
			}
			if (purchaseFailureAudio != null)
			{
				NGUITools.PlaySound(purchaseFailureAudio,volume,pitch);
			}
			
			// The failure panel shown matches the price's currency.
			if (price.IsCoins())
			{
				FrontendCoinFailurePanel.Display();
			}
			else
			{
				FrontendGoldFailurePanel.Display();
			}
		}
	}
	
	void	PlayPurchaseItemSound()
	{
		NGUITools.PlaySound(purchaseAudio);
	}
}
