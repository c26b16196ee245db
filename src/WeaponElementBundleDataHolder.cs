using UnityEngine;

/// <summary>
/// The weapon element database, loaded from the "Weapon" database asset bundle: each element a mesh
/// renderer's part (no bones).
/// </summary>
public class WeaponElementBundleDataHolder : ScriptableObject
{
	public ObjectElementBundleData<MeshRenderer>[] elements;
}
