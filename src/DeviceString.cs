using UnityEngine;
using System;

/// <summary>
/// Pairs a quality level with a string used at that level.
/// </summary>
[Serializable]
public class DeviceString
{
	[ShowAsQualityLevel]
	public int quality;
	public string str;

}
