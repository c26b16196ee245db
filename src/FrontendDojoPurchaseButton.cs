/*
 * Carries out a dojo skill purchase when clicked. A click arms a delay trigger; when it fires,
 * Trigger checks affordability, waits for the mediator's network call, then asks the mediator to
 * buy and plays success effects and sounds. If the player cannot afford it, Trigger plays the
 * failure sound and opens the coin or gold failure panel. ifconnect blocks further clicks until
 * Trigger finishes.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Frontend/Dojo Purchase Button")]
public class FrontendDojoPurchaseButton : MonoBehaviour
{
	public AudioClip purchaseSuccessAudio;
	public AudioClip purchaseFailureAudio;

	public AudioClip upgradeAudio;
	public float upgradeSoundDelay;

    public float volume = 1.0f;                 // Volume used when playing the purchase noise
    public float pitch = 1.0f;                  // Pitch used when playing the purchase noise
    public FrontendDelayTrigger delay = new FrontendDelayTrigger();     // Delay between clicking the button and the purchase being made

	public CustomisationMgr.DojoSkillData.SkillType skillType;
	public ParticleSystem purchaseSuccessFX;
    /// <summary>
    /// True from a click until Trigger ends, so clicks during the delay or network wait are
    /// ignored.
    /// </summary>
    bool ifconnect;
	// Use this for initialization
	void Start () 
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
        if (ifconnect)
            return;
        ifconnect = true;
        delay.Set();
    }

    void OnDisable()
    {
        // Ensures purchase actually gets triggered
        if (delay.IsSet())
        {
            StartCoroutine(Trigger());
        }
    }


    private IEnumerator Trigger()
    {
        delay.Reset();
        FrontendDojoMediator mediator = FrontendDojoMediator.GetFromCustomisationCentral();

        int coinPrice = mediator.GetMoneyPrice(skillType, true);
        // Picks the currency the same way FrontendDojoPrice does, so the charge matches the label.
        bool isCoins = coinPrice != -1;

        int GetPrice = mediator.GetMoneyPrice(skillType, isCoins);//需要购买技能的价格

        // Affordability is checked before the network call; RequestPurchase checks again through
        // AttemptPurchase afterwards.
        if (CustomisationPlayer.GetPersistentInstance().CheckIfCanPurchase(GetPrice, isCoins, false, string.Empty))//检查是否买得起
        {
            yield return StartCoroutine(mediator.WaitWwwMessage(skillType,isCoins));

            // Only when the network call reports no error is the purchase made; otherwise the
            // error message is logged and nothing is bought.
            if (CustomisationPlayer.GetPersistentInstance().IFHaveErrorOnNet == false)
            {
                if (mediator.RequestPurchase(skillType, isCoins))
                {
                    PlayPurchaseEffect();
                    // Invoke looks the method up by name, so renaming PlayUpgradeSound stops the
                    // delayed sound from playing.
                    Invoke("PlayUpgradeSound", upgradeSoundDelay);
                    if (purchaseSuccessAudio != null)
                    {
                        NGUITools.PlaySound(purchaseSuccessAudio, volume, pitch);
                    }

                    // Attack purchases also notify the in-game messaging manager when one exists.
                    if (skillType == CustomisationMgr.DojoSkillData.SkillType.Attack && IGMManager.GetFromInGameMessaging() != null)
                    {
                        IGMManager.GetFromInGameMessaging().OnSkillPowerPurchase_SpecialCase();
                    }
                }                   
            }
            else
            {
                Debug.Log("there have  netError " + CustomisationPlayer.GetPersistentInstance().NETErrorMessage);
            }
           
            ifconnect = false;
        }
        else // Couldn't afford it，钱币不够
        {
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
            ifconnect = false;
            yield return null;
        }
    }

	private void PlayPurchaseEffect()
	{
		if (purchaseSuccessFX != null)
        {
            FrontendUtils.PlayParticleEffect(purchaseSuccessFX);
        }
	}

	private void PlayUpgradeSound()
	{
		// Plays at NGUITools' default settings rather than the volume and pitch fields.
		NGUITools.PlaySound(upgradeAudio);
	}
}
