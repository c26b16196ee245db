/*
 * Panel that registers itself with the weapons mediator at start, and, when fired, plays its tween
 * forward and points its child move-to-weapon button at the given weapon.
 */
using UnityEngine;

public class FrontendWeaponsAmmoForUnownedWeaponPanel : MonoBehaviour
{
	private void Start()
	{
		FrontendWeaponsMediator mediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
		mediator.Register(this);
	}
	
	public void FirePanel(string weaponName)
	{
		UITweener tween = GetComponent<UITweener>();
		tween.Play(true);

		// Uses the first such button found on this object or its children.
		FrontendWeaponsMoveToWeaponButton weaponButton = GetComponentInChildren<FrontendWeaponsMoveToWeaponButton>();
		weaponButton.SetTargetWeapon(weaponName);
	}
}
