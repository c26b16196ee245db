/*
 * Moves a projectile horizontally at constant speed toward a target's position, and vertically
 * under a computed acceleration, so that it comes down to TargetHeight as it reaches the target's
 * x. SetTarget fixes the horizontal direction once. Update solves the needed acceleration again
 * each frame while the projectile is above TargetHeight.
 */
using UnityEngine;

public class ProjectileMover_ArcToTarget : ProjectileMover
{
	public ProjectileMover_ArcToTarget(Transform transform, float speed, float initialUpwardsSpeed, float targetHeight)
	{
		m_Transform = transform;
		m_ForwardSpeed = speed;
		m_UpwardsSpeed = initialUpwardsSpeed;
		m_TargetHeight = targetHeight;
	}

	Vector3 ForwardVelocity { get { return m_ForwardSpeed * m_ForwardDirection; } }
	Vector3 UpwardVelocity { get { return m_UpwardsSpeed * Vector3.up; } }
	
	public void Update(float deltaTime)
	{
		// Update forward
		m_Transform.Translate(deltaTime * ForwardVelocity, Space.World);
		// Below TargetHeight the last acceleration is kept, which is zero before the first solve,
		// so an arc that starts low climbs at its initial upward speed until it passes that
		// height.
		if (m_Transform.position.y > m_TargetHeight) UpdateAcceleration(deltaTime);
		
		// Update the upwards
		m_UpwardsSpeed += deltaTime * m_Acceleration;
		m_Transform.Translate(deltaTime * UpwardVelocity, Space.World);
	}
	
	void UpdateAcceleration(float deltaTime)
	{
		float forwardDistance = Mathf.Abs(m_Target.Position.x - m_Transform.position.x);
		float timeRemaining = forwardDistance / m_ForwardSpeed;
		
		float upwardsDistance = m_Transform.position.y - m_TargetHeight;
		// Solves y = y0 + v t + a t²/2 for the acceleration that lands at TargetHeight after the
		// remaining flight time, capped at 0 so that it only ever pulls down. Example: 2 above the
		// target height, upward speed 1 and time 2 give a = 2(-2 - 2)/4 = -2.
		m_Acceleration = Mathf.Min(0, 2 * (-upwardsDistance - m_UpwardsSpeed * timeRemaining) / NTMaths.Square(timeRemaining));
	}
	
	public void SetTarget(ProjectileTarget target)
	{
		m_Target = target;
		Vector3 actualDirection = target.Position - m_Transform.position;
		actualDirection.y = 0;
		m_ForwardDirection = actualDirection.normalized;
	}
	
	Transform m_Transform;
	float m_ForwardSpeed;
	Vector3 m_ForwardDirection;
	float m_UpwardsSpeed;
	float m_TargetHeight;
	ProjectileTarget m_Target;
	float m_Acceleration;
}
