using System.Linq;
using UnityEngine;

/// <summary>
/// What a thrower throws for each launch type, when in its throw the projectile leaves the hand,
/// and how long a reload takes.
/// </summary>
public class ProjectileLauncherParameters : ScriptableObject
{
	[System.Serializable]
	public class Launch
	{
		[ObjectAsType("Parameters/Names/LaunchTypes")]
		public ProjectileLaunchType Type;
		public ProjectileParameters Projectile;
		public AnimationClip ThrowAnimation;
		public float ReleaseTime = 0.3f;
	}

	public Launch[] Launches = new Launch[0];
	public AnimationClip ReloadAnimation;
	public float ReloadTime = 1f;

	public Launch FindLaunch(ProjectileLaunchType type)
	{
		return Launches.FirstOrDefault(l => l.Type == type) ?? Launches.FirstOrDefault();
	}
}
