using UnityEngine;

/// <summary>
/// The custom weapon builder: weapon parts (base mesh, attachments) come from the "Weapon" asset
/// bundles. One persistent instance.
/// </summary>
public class CustomWeaponManager : CustomObjectManager<MeshRenderer>
{
	public static CustomWeaponManager Instance = null;

	protected void Awake()
	{
		if ((bool)Instance)
		{
			Object.Destroy(base.gameObject);
			return;
		}
		Instance = this;
		Object.DontDestroyOnLoad(base.gameObject);
	}

	public override string AssetBundleFolder => "Weapon";
}
