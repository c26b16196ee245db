/*
 * Fills the attached sprite in proportion to the equipped weapon's ammo, once at Start and then
 * every second.
 */
using UnityEngine;

[AddComponentMenu("HUD/Weapon/Ammo bar")]
public class HUDWeaponAmmoBar : MonoBehaviour
{
	public int AmmoWhenFull = 10;
	
	private UISprite m_Bar;
	private CustomisationPlayer m_CustomisationPlayer;
	
	private void UpdateAmmo()
	{
		int ammo = m_CustomisationPlayer.GetEquippedWeaponAmmo();
		// The ratio is clamped, so 5 of 10 fills half and 15 of 10 still fills fully.
		m_Bar.fillAmount = Mathf.Clamp01((float)ammo / AmmoWhenFull);
	}
	
	private void Start()
	{
		m_Bar = GetComponent<UISprite>();
		m_CustomisationPlayer = CustomisationPlayer.GetPersistentInstance();
		UpdateAmmo();
		InvokeRepeating("UpdateAmmo", 1.0f, 1.0f);
	}
}
