using UnityEngine;

/// <summary>
/// A pickup lifetime's data asset; builds the lifetime for a pickup's owner.
/// </summary>
public interface IPickupLifetimeDef
{
	IPickupLifetime Create(GameObject owner);
}
