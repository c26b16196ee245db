using System;
using UnityEngine;

/// <summary>
/// One swappable element of a custom object (a mesh renderer of type T and its material), kept in
/// two asset bundles: the shared bundle holds the renderer's prefab and the material bundle holds
/// the material. The element is loaded once both bundles have given their part.
/// </summary>
[Serializable]
public class ObjectElementBundleData<T> where T : Component
{
	public const string OE_DATABASE_NAME = "ObjectElementDatabase";
	public const char OE_SPLIT_CAHR = '-';

	public string materialName;
	public string materialBundleName;
	public string sharedBundleName;
	public string rendererName;

	[NonSerialized] Material material;
	[NonSerialized] T renderer;

	public bool IsLoaded()
	{
		return material != null && renderer != null;
	}

	public T GetRenderer()
	{
		return renderer;
	}

	public virtual string[] GetBoneNames()
	{
		return new string[0];
	}

	public void MaterialBundleDownloaded(AssetBundle bundle)
	{
		if (bundle == null)
		{
			NTExtensions.LogErrorTime("Failed to load material bundle " + materialBundleName);
			return;
		}
		material = bundle.Load(materialName, typeof(Material)) as Material;
		ApplyMaterial();
	}

	public void SharedBundleDownloaded(AssetBundle bundle)
	{
		if (bundle == null)
		{
			NTExtensions.LogErrorTime("Failed to load shared bundle " + sharedBundleName);
			return;
		}
		GameObject prefab = bundle.Load(rendererName, typeof(GameObject)) as GameObject;
		renderer = prefab != null ? prefab.GetComponent<T>() : null;
		ApplyMaterial();
	}

	void ApplyMaterial()
	{
		Renderer r = renderer as Renderer;
		if (IsLoaded() && r != null)
		{
			r.sharedMaterial = material;
		}
	}

	public void ClearData()
	{
		material = null;
		renderer = null;
	}
}
