/*
 * Records weaponTag and weaponLevel as the weapons mediator's prompted item, then triggers the
 * Button_JumpToWeaponTutorial object by sending it OnClick.
 */
using UnityEngine;


public class IGM_PromptWeaponWithTutorial : IGMActionEvent
{
	public string weaponTag;
	public int weaponLevel;

	public override bool Execute()
	{
		GameObject co = GameObject.Find("CustomisationCentral");
		
		if (co == null)
			return false;
		
		FrontendWeaponsMediator frontendMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
		frontendMediator.promptedItem = weaponTag;
		frontendMediator.promptedItemLevel = weaponLevel;

		// The prompted fields stay set even when this button is missing and false is returned.
		GameObject obj = GameObject.Find("Button_JumpToWeaponTutorial");
		
		if (obj != null)
		{
            // Unity's SendMessage calls OnClick on every script attached to that object.
            obj.SendMessage("OnClick");
			return true;			
		}
		else
		{
			return false;
		}
	}
}
