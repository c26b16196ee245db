using UnityEngine;

/// <summary>
/// Runtime lifetime built from PickupLifetimeDef_Died_DataDriven for a pickup's owner; follows whoever holds
/// the pickup.
/// </summary>
public class PickupLifetime_Died_DataDriven : IPickupLifetime
{
	private PickupLifetimeDef_Died_DataDriven def;
	private GameObject owner;
	private GameObject holder;

	public PickupLifetime_Died_DataDriven(PickupLifetimeDef_Died_DataDriven def, GameObject owner)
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
