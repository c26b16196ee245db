/*
 * A weapon-list button holding a weapon tag, a display name and a coming-soon flag. Clicking
 * reports the tag to its mediator, which the populator assigns when it creates the button.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Weapons Selector Button")]
public class FrontendWeaponsSelectorButton : MonoBehaviour, IFrontendSelectorButton 
{
	public FrontendWeaponsMediator mediator;
	private string uniqueTag;
	public string displayName;
	public bool isComingSoon = false;
	public void SetWeaponName( string weaponName )
	{
		uniqueTag = weaponName;
	}

	public string GetWeaponName()
	{
		return uniqueTag;
	}

	#region IFrontendSelectorButton implementation
	public string GetUniqueTag ()
	{
		return uniqueTag;
	}
	#endregion

	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnClick()
	{
		mediator.OnSelectorButtonClick( uniqueTag );
	}
}
