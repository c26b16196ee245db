using UnityEngine;

/// <summary>
/// Holds no data of its own; each call to Create builds a fresh runtime lifetime bound to the given
/// owner.
/// </summary>
public class PickupLifetimeDef_Died_DataDriven : ScriptableObject, IPickupLifetimeDef
{
	/// <summary>
	/// Creates the instance. Factory method pattern
	/// </summary>
	public IPickupLifetime Create(GameObject owner)
	{ return new PickupLifetime_Died_DataDriven(this, owner); }
}
