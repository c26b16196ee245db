/*
 * Fills a sprite each frame with the named weapon's factory-tier ammo, read from the weapons
 * mediator as a fraction of MaxAmmo.
 */
using UnityEngine;

public class FrontendWeaponAmmoBar : MonoBehaviour
{
	private FrontendWeaponsMediator m_Mediator;
	private UISprite m_FilledSprite;

	/// <summary>
	/// Stays empty until SetWeaponName is called, and the mediator is queried with whatever value
	/// it holds.
	/// </summary>
	private string m_weaponName = string.Empty;

	public int MaxAmmo = 10;

	public void SetWeaponName(string weaponName)
	{
		m_weaponName = weaponName;
	}

	void Start()
	{
		m_Mediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
		m_FilledSprite = GetComponent<UISprite>();
	}

	void Update ()
	{
		int ammo = m_Mediator.GetWeaponAmmo(m_weaponName, (int)ComponentTier.Factory);
		// -1 is treated as a full bar.
		if (ammo == -1)
			ammo = MaxAmmo;

		// 4 ammo out of a MaxAmmo of 10 gives a fill of 0.4.
		m_FilledSprite.fillAmount = (float)ammo / (float)MaxAmmo;
	}
}
