using UnityEngine;

public class PickupLifetimeDef_Died_Chance : ScriptableObject, IPickupLifetimeDef
{
    /// <summary>
    /// Default value read by the PickupLifetime_Died_Chance instances this asset creates; each
    /// pickup gets its own runtime object.
    /// </summary>
    public float DefaultChance = 0.2f;
	/// <summary>
	/// Creates the instance. Factory method pattern
	/// </summary>
	public IPickupLifetime Create(GameObject owner)
	{ return new PickupLifetime_Died_Chance(this, owner); }
}
