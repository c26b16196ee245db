using UnityEngine;

/// <summary>
/// One lifetime entry of a pickup set: the IPickupLifetimeDef asset.
/// </summary>
[System.Serializable]
public class PickupLifetimeObject
{
	[EditInlineNew(typeof(IPickupLifetimeDef))]
	public ScriptableObject Lifetime;
}
