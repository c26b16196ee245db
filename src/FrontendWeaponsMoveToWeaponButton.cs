/*
 * Forwards a click to the shared weapons mediator as a selector-button click for the weapon tag
 * set through SetTargetWeapon, and ignores clicks while no tag is set.
 */
using UnityEngine;

public class FrontendWeaponsMoveToWeaponButton : MonoBehaviour
{
	private string targetWeapon = string.Empty;

	public void SetTargetWeapon( string inTargetWeapon )
	{
		targetWeapon = inTargetWeapon;
	}

	void OnClick()
	{
		if (targetWeapon != string.Empty)
		{
			FrontendWeaponsMediator mediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
			mediator.OnSelectorButtonClick( targetWeapon );
		}
	}

}
