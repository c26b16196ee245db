using UnityEngine;

/// <summary>
/// Runtime lifetime built from PickupLifetimeDef_Died_Chance for a pickup's owner; follows whoever holds
/// the pickup.
/// </summary>
public class PickupLifetime_Died_Chance : IPickupLifetime
{
	private PickupLifetimeDef_Died_Chance def;
	private GameObject owner;
	private GameObject holder;

	public PickupLifetime_Died_Chance(PickupLifetimeDef_Died_Chance def, GameObject owner)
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
