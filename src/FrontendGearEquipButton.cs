using UnityEngine;

[AddComponentMenu("Frontend/Gear Equip Button")]
public class FrontendGearEquipButton : MonoBehaviour
{
    public AudioClip equipClothingAudio;
    public AudioClip equipTattooAudio;
    public AudioClip equipAccessoryAudio;
    public float contextSpecificSoundDelay;

    public FrontendDelayTriggerIgnoreTimescale delay = new FrontendDelayTriggerIgnoreTimescale();
	private FrontendGearMediator myMediator;
    private CustomisationPlayer.GearType justEquippedGearType;

    private void Update()
    {
        if (delay.IsTriggered())
        {
            Trigger();
        }
    }

    private void OnClick()
    {
        // Any Click more than this quickly will get ignored. Just kinda rate limits it.
        delay.Set();
    }

    /// <summary>
    /// A pending equip still runs if the button is disabled before the delay elapses.
    /// </summary>
    private void OnDisable()
    {
        if (delay.IsSet())
        {
            Trigger();
        }
    }

    private void Start()
	{
		myMediator = FrontendGearMediator.GetFromCustomisationCentral();
		// Registers with the mediator, which must exist by the time this button starts.
		myMediator.RegisterEquipButton(this);
	}

    private void Trigger()
    {
        delay.Reset();
        // Equips first, then reads the type the mediator reports afterward.
        myMediator.OnEquipCurrent();
        // Grab the gear type, in case the user gets out of the accessory/clothing/tattoo panel before PlayGearSpecificSound is called, so we play the correct sound. 
        justEquippedGearType = myMediator.GetCurrentGearType();
        // The sound plays contextSpecificSoundDelay seconds after the equip.
        Invoke("PlayGearSpecificSound", contextSpecificSoundDelay);
    }

    private void PlayGearSpecificSound()
    {
        // Gear types other than these three play no sound.
        switch (justEquippedGearType)
        {
            case CustomisationPlayer.GearType.Accessories:
                NGUITools.PlaySound(equipAccessoryAudio);
                break;
            case CustomisationPlayer.GearType.Clothing:
                NGUITools.PlaySound(equipClothingAudio);
                break;
            case CustomisationPlayer.GearType.Tattoos:
                NGUITools.PlaySound(equipTattooAudio);
                break;
        }
    }
}
