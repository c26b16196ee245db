using UnityEngine;

/// <summary>
/// Tuning data for keeping the boss and the hero in view together. The boss–hero spacing runs from
/// MinSeparation to MaxSeparation, BossWeight splits the camera's attention, and BlendInTime sets
/// how long the switch to this effect takes.
/// </summary>
public class CameraTrackBossEffectParameters : ScriptableObject
{
	/// <summary>
	/// Gets or sets the minimum separation distance.
	/// This is the smallest amount of space the player will 
	/// feel between the boss and the hero
	/// </summary>
	/// <value>The minimum separation.</value>
	public float MinSeparation = 1.0f;
	
	/// <summary>
	/// Gets or sets the separation stretch distance.
	/// This is the largest amount of space the player 
	/// will feel between the boss and hero.
	/// </summary>
	/// <value>The maximum separation.</value>
	public float MaxSeparation = 10.0f;
	
	/// <summary>
	/// Gets or sets the boss weight.
	/// This indicates how much the camera cares about 
	/// the boss vs. the hero. The value should range 
	/// between [0 .. 1]. 0 means the camera completely 
	/// ignores the boss. 1 means the camera puts all of its 
	/// weight in tracking the boss. Experience has shown that 
	/// you should try to keep this value above 0.5. Below 
	/// that, and the the level is largely indifferent to the 
	/// the position of the boss, as long as it's within 
	/// the separation zone.
	/// </summary>
	/// <value>The boss weight.</value>
	public float BossWeight = 0.5f;
	
	/// <summary>
	/// Gets or sets the time to lerp to this effect.
	/// </summary>
	/// <value>The blend in time.</value>
	public float BlendInTime = 3.0f;
	
	/// <summary>
	/// Constructs a boss effect.
	/// </summary>
	/// <returns>The instance</returns>
	public CameraTrackBossEffect Construct()
	{
		// Each call builds a new effect and hands it this asset itself, so callers never share one
		// effect instance.
		return new CameraTrackBossEffect(this);
	}
}
