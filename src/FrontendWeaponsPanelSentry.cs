/*
 * Relays this panel's enable and disable events to its mediator as weapon-menu activation and
 * deactivation, and clears the mediator's discounts on menu exit.
 */
using UnityEngine;

public class FrontendWeaponsPanelSentry : MonoBehaviour
{
	public FrontendWeaponsMediator mediator;

	void OnEnable()
	{
		mediator.OnWeaponMenuActivate();
	}

	void OnDisable()
	{
		mediator.OnWeaponMenuDeactivate();
	}

	public void DoMenuExit()
	{
		mediator.ClearDiscounts();
	}
}
