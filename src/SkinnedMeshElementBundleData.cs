using System;
using UnityEngine;

/// <summary>
/// A character element: a skinned mesh, with the names of the bones it binds to in the character.
/// </summary>
[Serializable]
public class SkinnedMeshElementBundleData : ObjectElementBundleData<SkinnedMeshRenderer>
{
	public string[] boneNames = new string[0];

	public override string[] GetBoneNames()
	{
		return boneNames;
	}
}
