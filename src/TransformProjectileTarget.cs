/*
 * Projectile target that follows a live Transform: its position is read fresh on each access, and
 * it can be struck.
 */
using UnityEngine;

public struct TransformProjectileTarget : ProjectileTarget
{
	public Transform Transform;
	
	public TransformProjectileTarget(Transform transform)
	{
		Transform = transform;
	}
	
	public Vector3 Position { get { return Transform.position; } }
	public GameObject AsGameObject { get { return Transform.gameObject; } }
}
