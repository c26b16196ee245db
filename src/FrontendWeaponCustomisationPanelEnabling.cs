/*
 * Panel-enabling click that only passes the click on to the base behaviour when the weapons
 * mediator says the currently selected item can be customised.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Weapon Customisation Panel Enabling")]
public class FrontendWeaponCustomisationPanelEnabling : FrontendPanelEnabling
{
	private FrontendWeaponsMediator myMediator;

	protected override void Start ()
	{
		// The base setup must run before the mediator is looked up, keeping the base class's start
		// behaviour intact.
		base.Start();
		myMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
	}
	
	protected override void OnClick()
	{
		if (myMediator.IsCurrentSelectedItemCustomisable())
		{
			base.OnClick();
		}
	}
}
