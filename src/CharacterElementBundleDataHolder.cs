using UnityEngine;

/// <summary>
/// The character element database, loaded from the database asset bundle.
/// </summary>
public class CharacterElementBundleDataHolder : ScriptableObject
{
	public SkinnedMeshElementBundleData[] elements;
}
