using UnityEngine;

/// <summary>
/// The runtime lifetime that the PickupLifetimeDef_* assets build for a pickup's owner; follows whoever
/// holds the pickup.
/// </summary>
public class PickupLifetime : IPickupLifetime
{
	private GameObject holder;

	public PickupLifetime(GameObject owner)
	{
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
