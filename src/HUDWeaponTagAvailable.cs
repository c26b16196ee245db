/*
 * While the scene's weapon selection mode is active, shows one asterisk per tag left, so 3 tags
 * give "***". Otherwise the label is cleared.
 */
using UnityEngine;

public class HUDWeaponTagAvailable : MonoBehaviour
{
	public UILabel TagLabel;

	private WeaponSelectionMode weaponMode;

	private void Start()
	{
		weaponMode = FindObjectOfType(typeof(WeaponSelectionMode)) as WeaponSelectionMode;
	}

	private void Update()
	{
		if (weaponMode == null || TagLabel == null) {
			return;
		}
		if (weaponMode.Active) {
			int count = weaponMode.TagCountLeft;
			TagLabel.text = string.Empty;
			while (count > 0) {
				TagLabel.text += '*';
				count--;
			}
			
		} else {
			TagLabel.text = string.Empty;
		}
	}
}
