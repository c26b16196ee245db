/// <summary>
/// Moves a projectile towards its target each frame.
/// </summary>
public interface ProjectileMover
{
	void Update(float deltaTime);
	void SetTarget(ProjectileTarget target);
}
