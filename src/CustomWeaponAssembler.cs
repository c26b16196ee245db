/*
 * Builds a weapon on this GameObject from choices set in the inspector. On enable it selects one
 * element per category, requests their bundles and applies them once loaded. On disable it unloads
 * every element bundle of the weapon.
 */
using UnityEngine;

public class CustomWeaponAssembler : MonoBehaviour
{
	public string weaponName;

	public string[] categories;

	public string[] elementMaterialNames;

	private CustomWeaponManager weaponManager;

	private void Awake()
	{
		weaponManager = CustomWeaponManager.Instance;
	}

	private void OnEnable()
	{
		if (weaponManager == null)
		{
			// Retried here because the manager may not have existed yet during Awake.
			weaponManager = CustomWeaponManager.Instance;
			if (weaponManager == null)
			{
				NTExtensions.LogErrorTime("CustomWeaponManager does not exist!!");
				return;
			}
		}
		if (!weaponManager.IsReady())
		{
			NTExtensions.LogWarningTime("CustomWeaponManager is not ready yet!!");
			return;
		}
		// categories and elementMaterialNames are parallel arrays, and the second must be at least
		// as long as the first.
		for (int i = 0; i < categories.Length; i++)
		{
			weaponManager.ConfigureElementFor(weaponName, categories[i], elementMaterialNames[i]);
		}
		weaponManager.LoadElementFor(weaponName, AssembleWeapon);
	}

	private void AssembleWeapon(string weaponName, bool succeded)
	{
		if (succeded && weaponManager != null)
		{
			weaponManager.ApplyChangesTo(base.gameObject, weaponName);
		}
	}

	public void ExternalAssembleWeapon(string weaponName)
	{
		AssembleWeapon(weaponName, succeded: true);
	}

	private void OnDisable()
	{
		if (weaponManager != null)
		{
			// Unloads every candidate element of the weapon, not only the configured ones, and
			// runs even when OnEnable returned early.
			weaponManager.UnloadAllElementFor(weaponName);
		}
	}
}
