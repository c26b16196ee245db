using UnityEngine;

// This class makes sure the request to the FrontendWeaponsMediator class
// only occurs after a delay due to an event.
public class FrontendWeaponsPurchaseTutorialTrigger : MonoBehaviour
{
	// We need to store this here since the tutorials are finished in the weapons menu but triggered
	// earlier in the map menu.
	public GameObject onWeaponPurchaseTrigger;
	
	/// <summary>
	/// The map-menu click stores the tutorial finish object on the mediator only after the delay
	/// fires, or at once when this object is disabled.
	/// </summary>
	public FrontendDelayTrigger delay = new FrontendDelayTrigger();
	
	void Update()
	{
		if (delay.IsTriggered())
		{
			Trigger();
		}
	}

	void OnClick()
	{
		// The default weapon type is marked as the prompted item straight away, before the delay.
		FrontendWeaponsMediator.GetFromCustomisationCentral().promptedItem = CustomisationMgr.GetFromCustomisationCentral().GetDefaultWeaponTypeName();
		delay.Set();
	}
	
	void OnDisable()
	{
		if (delay.IsSet())
		{
			Trigger();
		}
	}
	
	void Trigger()
	{
		delay.Reset();
		FrontendWeaponsMediator.GetFromCustomisationCentral().tutorialCompleteObject = onWeaponPurchaseTrigger;
	}
}
