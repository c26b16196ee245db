/*
 * Moves a projectile straight down in world space at a fixed speed every frame. SetTarget does
 * nothing, so this mover ignores any target.
 */
using UnityEngine;


public class ProjectileMover_DropDown : ProjectileMover
{
	public ProjectileMover_DropDown(Transform transform, float speed)
	{
		m_Transform = transform;
		m_Speed = speed;
	}
		
	Vector3 m_Velocity { get { return m_Speed * Vector3.down; } }
	
	public void Update(float deltaTime)
	{
		m_Transform.Translate(deltaTime * m_Velocity, Space.World);
	}
	
	public void SetTarget(ProjectileTarget target)
	{
	}

	
	Transform m_Transform;
	float m_Speed;
}
