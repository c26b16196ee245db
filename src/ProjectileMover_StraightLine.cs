/*
 * Moves a projectile at constant speed along the x axis toward its target.
 */
using UnityEngine;


public class ProjectileMover_StraightLine : ProjectileMover
{
	public ProjectileMover_StraightLine(Transform transform, float speed, float height)
	{
		this.transform = transform;
		this.speed = speed;
		this.height = height;
	}
		
	Vector3 velocity { get { return speed * direction; } }
	
	public void Update(float deltaTime)
	{
		// Update forward
		transform.Translate(deltaTime * velocity, Space.World);
	}
	
	/// <summary>
	/// Flattens the direction to x only, snaps the projectile to the configured height, and turns
	/// it to face +z or -z, whichever is closer to its current facing. A target at the same x gives
	/// a zero direction, so the projectile stays put, as it also does before this is called.
	/// </summary>
	public void SetTarget(ProjectileTarget target)
	{
		Vector3 actualDirection = target.Position - transform.position;
		actualDirection.y = 0;
		actualDirection.z = 0;
		Vector3 pos = transform.position;
		pos.y = height;
		transform.position = pos;
		if(Vector3.Dot(Vector3.back, transform.forward) > 0)
		{
			transform.forward = Vector3.back;
		}
		else
		{
			transform.forward = Vector3.forward;
		}
		direction = actualDirection.normalized;
	}
	
	Transform transform;
	float speed;
	Vector3 direction;
	float height;
}
