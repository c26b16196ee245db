using UnityEngine;

/// <summary>
/// Where a projectile flies: a point, or an object (which it can then strike).
/// </summary>
public interface ProjectileTarget
{
	Vector3 Position { get; }
	GameObject AsGameObject { get; }
}
