/*
 * Fills the generic manager's element list from a character database bundle and builds character
 * meshes under a parent GameObject. GetElements reads an array of skinned mesh element records,
 * which the base Setup then sorts. ApplyChangesTo starts GenerateObjectInternal, which waits until
 * every chosen element for the object has loaded and the parent exists. For each chosen element it
 * then reuses or creates a child holding a SkinnedMeshRenderer bound to transforms found under the
 * parent. Awake keeps one instance alive across scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CustomCharacterManager : CustomObjectManager<SkinnedMeshRenderer>
{
	public static CustomCharacterManager Instance = null;

	protected void Awake()
	{
		// Unity's bool conversion treats a destroyed instance as absent, so a later copy destroys
		// itself only while the first one still exists.
		if ((bool)Instance)
		{
			Object.Destroy(base.gameObject);
			return;
		}
		Instance = this;
		Object.DontDestroyOnLoad(base.gameObject);
	}

	public override string AssetBundleFolder => "Character";

	protected override string DatabasePath => AssetBundleDirectory + SkinnedMeshElementBundleData.OE_DATABASE_NAME + ".assetbundle";

	protected override IEnumerator GetElements(AssetBundle databaseBundle)
	{
		yield return null;
		CharacterElementBundleDataHolder ceh = (CharacterElementBundleDataHolder)databaseBundle.Load("ObjectElementDatabase", typeof(CharacterElementBundleDataHolder));
		if (ceh.elements == null)
		{
			NTExtensions.LogWarningTime("Character element database contains NO element!!");
			yield break;
		}
		// The list is replaced rather than appended to, so Setup sorts only this bundle's
		// elements.
		allElements = new List<ObjectElementBundleData<SkinnedMeshRenderer>>();
		SkinnedMeshElementBundleData[] elements = ceh.elements;
		foreach (SkinnedMeshElementBundleData data in elements)
		{
			allElements.Add(data);
		}
	}

	protected override IEnumerator GenerateObjectInternal(GameObject parentGO, string obj, Vector3 location, Quaternion rotation)
	{
		if (!currentObjectConfig.ContainsKey(obj))
		{
			NTExtensions.LogWarningTime("Failed to find " + obj + " when attempt to generate obj.");
			yield break;
		}
		// Polled each fixed step with no timeout; ObjectElementsLoaded indexes
		// currentObjectConfig[obj], which the check above guarantees exists.
		while (!ObjectElementsLoaded(obj))
		{
			yield return new WaitForFixedUpdate();
		}
		while (parentGO == null)
		{
			yield return new WaitForFixedUpdate();
		}
		List<Transform> transformsList = new List<Transform>();
		GetAllTransformInChildren(parentGO.transform, ref transformsList);
		Transform[] transforms = transformsList.ToArray();
		foreach (ObjectElementBundleData<SkinnedMeshRenderer> element in currentObjectConfig[obj].Values)
		{
			if (shuttingDown)
			{
				break;
			}
			List<Material> materials = new List<Material>();
			List<Transform> bones = new List<Transform>();
			SkinnedMeshRenderer mr = element.GetRenderer();
			GameObject elementObj = null;
			bool reservedOneMesh = false;
			foreach (Transform tran in transforms)
			{
				if (tran == null)
				{
					continue;
				}
				// Children whose name prefix before the first underscore equals the mesh name's
				// prefix form this element's slot. The first one in depth-first order is reused
				// and later ones are destroyed. Names without an underscore give an empty
				// category, so they match one another.
				if (GetCategory(tran.name) == GetCategory(mr.sharedMesh.name))
				{
					if (!reservedOneMesh)
					{
						elementObj = tran.gameObject;
						reservedOneMesh = true;
					}
					else
					{
						Object.Destroy(tran.gameObject);
					}
				}
			}
			materials.AddRange(mr.materials);
			string[] boneNames = element.GetBoneNames();
			// Each bone name takes the first transform with exactly that name; names with no match
			// are skipped, so the bones array can be shorter than the name list.
			foreach (string bone in boneNames)
			{
				foreach (Transform boneTransform in transforms)
				{
					if (!(boneTransform.name != bone))
					{
						bones.Add(boneTransform);
						break;
					}
				}
			}
			SkinnedMeshRenderer elementSmr = null;
			if (elementObj == null)
			{
				elementObj = new GameObject(mr.sharedMesh.name);
				elementSmr = elementObj.AddComponent<SkinnedMeshRenderer>();
				elementSmr.sharedMesh = new Mesh();
			}
			else
			{
				elementSmr = elementObj.GetComponent<SkinnedMeshRenderer>();
				elementSmr.enabled = true;
			}
			elementSmr.sharedMesh = mr.sharedMesh;
			elementSmr.bones = bones.ToArray();
			elementSmr.materials = materials.ToArray();
			elementSmr.updateWhenOffscreen = true;
			elementObj.transform.parent = parentGO.transform;
			elementObj.gameObject.layer = parentGO.layer;
			elementObj.gameObject.tag = parentGO.tag;
			elementObj.transform.localPosition = Vector3.zero;
			elementObj.transform.localRotation = Quaternion.identity;
		}
	}
}
