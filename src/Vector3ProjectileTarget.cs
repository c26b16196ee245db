/*
 * Fixed-point projectile target; because it has no GameObject, Projectile never attacks it.
 */
using UnityEngine;

public struct Vector3ProjectileTarget : ProjectileTarget
{
	public Vector3ProjectileTarget(Vector3 position)
	{
		Position = position;
	}
	
	public Vector3 Position { get; set; }
	public GameObject AsGameObject { get { return null; } }
}
