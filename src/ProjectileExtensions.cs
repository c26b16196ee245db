/*
 * Treats a GameObject as a projectile exactly when it carries a ProjectileBridge; a null object
 * gives false.
 */
using UnityEngine;


public static class ProjectileExtensions
{
	public static bool IsProjectile(this GameObject gameObject)
	{
		if (gameObject == null) return false;
		if (gameObject.GetComponent<ProjectileBridge>() == null) return false;
		return true;
	}
}
