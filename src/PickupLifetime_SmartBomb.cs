using UnityEngine;

/// <summary>
/// Runtime lifetime built from PickupLifetimeDef_SmartBomb.
/// </summary>
public class PickupLifetime_SmartBomb : PickupLifetime
{
	public PickupLifetime_SmartBomb(PickupLifetimeDef_SmartBomb def, GameObject owner) : base(owner)
	{
	}
}
