using System.Collections;
using System.Collections.Generic;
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

	protected override IEnumerator GetElements(AssetBundle databaseBundle)
	{
		yield return null;
		WeaponElementBundleDataHolder weh = (WeaponElementBundleDataHolder)databaseBundle.Load("ObjectElementDatabase", typeof(WeaponElementBundleDataHolder));
		if (weh.elements == null)
		{
			NTExtensions.LogWarningTime("Weapon element database contains NO element!!");
			yield break;
		}
		allElements = new List<ObjectElementBundleData<MeshRenderer>>(weh.elements);
	}

	/// <summary>
	/// Puts each configured element's mesh and materials on the weapon object's part of the same
	/// category (the text before the first underscore of its name), making the part where there is none.
	/// </summary>
	protected override IEnumerator GenerateObjectInternal(GameObject parentGO, string obj, Vector3 location, Quaternion rotation)
	{
		if (!currentObjectConfig.ContainsKey(obj))
		{
			NTExtensions.LogWarningTime("Failed to find " + obj + " when attempt to generate obj.");
			yield break;
		}
		while (!ObjectElementsLoaded(obj))
		{
			yield return new WaitForFixedUpdate();
		}
		List<Transform> transformsList = new List<Transform>();
		GetAllTransformInChildren(parentGO.transform, ref transformsList);
		foreach (ObjectElementBundleData<MeshRenderer> element in currentObjectConfig[obj].Values)
		{
			if (shuttingDown)
			{
				break;
			}
			MeshRenderer mr = element.GetRenderer();
			Mesh mesh = mr.GetComponent<MeshFilter>().sharedMesh;
			Transform part = transformsList.Find(tran => tran != null && GetCategory(tran.name) == GetCategory(mesh.name));
			if (part == null)
			{
				part = new GameObject(mesh.name).transform;
				part.parent = parentGO.transform;
				part.localPosition = Vector3.zero;
				part.localRotation = Quaternion.identity;
			}
			part.gameObject.GetOrCreateComponent<MeshFilter>().sharedMesh = mesh;
			MeshRenderer partMr = part.gameObject.GetOrCreateComponent<MeshRenderer>();
			partMr.enabled = true;
			partMr.materials = mr.materials;
			part.gameObject.layer = parentGO.layer;
			part.gameObject.tag = parentGO.tag;
		}
	}
}
