using UnityEngine;

/// <summary>
/// Runtime lifetime built from PickupLifetimeDef_Died_DataDriven.
/// </summary>
public class PickupLifetime_Died_DataDriven : PickupLifetime
{
	public PickupLifetime_Died_DataDriven(PickupLifetimeDef_Died_DataDriven def, GameObject owner) : base(owner)
	{
	}
}
