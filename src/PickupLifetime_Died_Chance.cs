using UnityEngine;

/// <summary>
/// Runtime lifetime built from PickupLifetimeDef_Died_Chance.
/// </summary>
public class PickupLifetime_Died_Chance : PickupLifetime
{
	public PickupLifetime_Died_Chance(PickupLifetimeDef_Died_Chance def, GameObject owner) : base(owner)
	{
	}
}
