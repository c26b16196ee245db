using UnityEngine;
using System;

/// <summary>
/// Pairs a quality level with the materials used at that level.
/// </summary>
[Serializable]
public class DeviceMaterials
{
	[ShowAsQualityLevel]
	public int quality;
	public Material[] materials;
}
