using UnityEngine;

/// <summary>
/// Something a character can carry: picked up, discarded (dropped) and destroyed.
/// </summary>
public interface IPickup
{
	bool PickupBy(GameObject go);
	bool Discard();
	void Destroy();
	Bounds GetBounds();
	bool IsRetainable();
}
