/*
 * Prompts the player's equipped weapon in the weapons shop at its current configuration level, and
 * fails when the CustomisationCentral object is absent.
 */
using UnityEngine;

public class IGM_PromptEquippedWeapon : IGMActionEvent
{
	public override bool Execute ()
	{
		GameObject customisationCentralObj = GameObject.Find("CustomisationCentral");
		if (!customisationCentralObj)
		{
			return false;
		}
		CustomisationPlayer playerData = CustomisationPlayer.GetPersistentInstance();
		FrontendWeaponsMediator weaponsMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
		
		// The configuration level is turned into a 0-based level. For example, 3 becomes 2, while
		// 1 or 0 both clamp to 0.
		int weaponConfigLevel = Mathf.Max(0, playerData.GetEquippedWeaponConfigLevel() - 1);
		weaponsMediator.PromptItem(playerData.GetEquippedWeaponTag(), weaponConfigLevel, false);

		return true;
	}
}
