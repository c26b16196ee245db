using UnityEngine;
using System;

/// <summary>
/// Pairs a quality level with the prefab used at that level.
/// </summary>
[Serializable]
public class DevicePrefab
{
	[ShowAsQualityLevel]
	public int quality;
	public GameObject prefab;
}
