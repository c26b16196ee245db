/*
 * Describes one projectile type; ProjectileFactory.ConstructProjectile reads it.
 */
using UnityEngine;

public class ProjectileParameters : ScriptableObject
{
	public GameObject Prefab;
	
	/// <summary>
	/// The mover and strike receiver are stored as plain ScriptableObjects and cast when read. An
	/// asset of the wrong type reads as null, which the factory's dispatch rejects with an
	/// exception.
	/// </summary>
	[SerializeField][EditInlineNew(typeof(ProjectileMoverParameters))] ScriptableObject Mover;
	public ProjectileMoverParameters ProjectileMoverParameters {get{return Mover as ProjectileMoverParameters;}}
	
	[SerializeField][EditInlineNew(typeof(ProjectileStrikeReceiverParameters))] ScriptableObject StrikeReceiver;
	public ProjectileStrikeReceiverParameters ProjectileStrikeReceiverParameters {get{return StrikeReceiver as ProjectileStrikeReceiverParameters;}}
	
	public AttackParameters AttackParameters;
	
	/// <summary>
	/// Horizontal distance at which Projectile strikes its target; it is compared against the x
	/// difference only.
	/// </summary>
	public float StrikeDistance;
	
	public AudioCue LoopingProjectileAudio;
	
	public CombatEffectData[] TrailEffects;
	
	public bool StopsOnImpact = false;
}
