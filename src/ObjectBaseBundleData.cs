using UnityEngine;

/// <summary>
/// The base object (skeleton and empty slots) of a custom object, kept in its own asset bundle.
/// </summary>
public class ObjectBaseBundleData
{
	public const string OB_OBJECT_NAME = "Base";

	string bundleName;
	GameObject objectBase;

	public ObjectBaseBundleData(string inBundleName)
	{
		bundleName = inBundleName;
	}

	public bool IsLoaded()
	{
		return objectBase != null;
	}

	public GameObject GetObjectBase()
	{
		return objectBase;
	}

	public void AssetBundleDownloaded(AssetBundle bundle)
	{
		if (bundle == null)
		{
			NTExtensions.LogErrorTime("Failed to load object base bundle " + bundleName);
			return;
		}
		objectBase = bundle.Load(OB_OBJECT_NAME, typeof(GameObject)) as GameObject;
	}
}
