using UnityEngine;

/// <summary>
/// Decides how long a carried pickup lasts; reset whenever someone picks it up.
/// </summary>
public interface IPickupLifetime
{
	void Reset(GameObject holder);
	void TearDown();
}
