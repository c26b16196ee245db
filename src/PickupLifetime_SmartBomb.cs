using UnityEngine;

/// <summary>
/// Runtime lifetime built from PickupLifetimeDef_SmartBomb for a pickup's owner; follows whoever holds
/// the pickup.
/// </summary>
public class PickupLifetime_SmartBomb : IPickupLifetime
{
	private PickupLifetimeDef_SmartBomb def;
	private GameObject owner;
	private GameObject holder;

	public PickupLifetime_SmartBomb(PickupLifetimeDef_SmartBomb def, GameObject owner)
	{
		this.def = def;
		this.owner = owner;
		holder = owner;
	}

	public void Reset(GameObject holder)
	{
		this.holder = holder;
	}

	public void TearDown()
	{
		holder = null;
	}
}
