/*
 * Shows the equipped weapon's name, its target count with any bonus, and its ammo against clip
 * size. Each frame, Update polls the player's ammo and target-count modifier and redraws only when
 * either changed since the last frame. RefreshDisplay hides the whole object when no weapon is
 * equipped.
 */
using UnityEngine;
public class FrontendOneShotWeaponInfo : MonoBehaviour {
	
	private CustomisationPlayer player;
	/// <summary>
	/// Last values seen by Update. They start at 0, so the first Update redraws only if the
	/// player's values differ from 0.
	/// </summary>
	private int ammoCount;
	private int weaponTargetCount;
	
	void Start()
	{
		player = CustomisationPlayer.GetPersistentInstance();
		RefreshDisplay();

	}

	void Update()
	{
		if(player != null)
		{
			int playerAmmoCount = player.GetEquippedWeaponAmmo();
			int playerWeaponTargetCount = player.GetDisplayWeaponTargetCountModifier();
			if(playerAmmoCount != ammoCount || playerWeaponTargetCount != weaponTargetCount)
			{
				RefreshDisplay();
			}
			ammoCount = playerAmmoCount;
			weaponTargetCount = playerWeaponTargetCount;

		}
	}

	private void RefreshDisplay()
	{
		if(!player.HasEquippedWeapon())
		{
			// Once the object is inactive, Unity stops calling Update, so the panel stays hidden
			// until something reactivates it.
			gameObject.SetActive(false);
			return;
		}

		Transform weaponNameTransform = transform.FindChild("Label_WEAPON_NAME");
		if(weaponNameTransform != null)
		{
			UILabel weaponNameLabel = weaponNameTransform.gameObject.GetComponent<UILabel>();
			weaponNameLabel.text = Localization.instance.Get(player.GetEquippedWeaponLocalisationKey());
			weaponNameLabel.MarkAsChanged();
		}



		Transform targetCount = transform.FindChild("TargetCount");
		if(targetCount != null)
		{
			// Set the text label.
			Transform amountSprite = targetCount.FindChild("Label_AMOUNT");
			if(amountSprite != null)
			{
				UILabel amountLabel = amountSprite.gameObject.GetComponent<UILabel>();
				amountLabel.text = player.GetEquippedWeaponStats().tagCount.ToString();
				if(player.GetDisplayWeaponTargetCountModifier()!=0)
				{
					// A non-zero modifier is appended in green NGUI markup. For example, a base of
					// 3 with a modifier of 2 becomes "3[00FF00] + 2".
					amountLabel.text = amountLabel.text + "[00FF00] + "+ player.GetDisplayWeaponTargetCountModifier().ToString();
				}
				amountLabel.MarkAsChanged();
			}
		}

		Transform ammoCount = transform.FindChild("Ammo");
		if(ammoCount != null)
		{
			// Set the text label.
			Transform amountSprite = ammoCount.FindChild("Label_AMOUNT");
			int currentAmmo = player.GetEquippedWeaponAmmo();
			int maxClip = player.GetEquippedWeaponStats().maxClip;
			if(amountSprite != null)
			{
				UILabel amountLabel = amountSprite.gameObject.GetComponent<UILabel>();
				// The text for current ammo against maxClip comes from
				// FrontendUtils.FormatAmmoCount.
				amountLabel.text = FrontendUtils.FormatAmmoCount(currentAmmo, maxClip);
				amountLabel.MarkAsChanged();
			}
		}
	}
}
