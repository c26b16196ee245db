using UnityEngine;

/// <summary>
/// Stateless asset; Create binds a new smart bomb lifetime to each owner.
/// </summary>
public class PickupLifetimeDef_SmartBomb : ScriptableObject, IPickupLifetimeDef
{
	/// <summary>
	/// Creates the instance. Factory method pattern
	/// </summary>
	public IPickupLifetime Create(GameObject owner)
	{ return new PickupLifetime_SmartBomb(this, owner); }
}
