using UnityEngine;

/// <summary>
/// The backdrop of an endless level.
/// </summary>
[System.Serializable]
public class BackgroundMeta
{
	public GameObject geometry;
}
