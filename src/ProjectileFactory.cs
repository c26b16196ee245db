/*
 * Builds projectiles and their parts from parameter assets. ConstructProjectile instantiates the
 * prefab at a transform, ensures it has a ProjectileBridge, reads the current enemy damage
 * multiplier and hands everything to the Projectile constructor. That constructor calls back into
 * ConstructProjectileMover and ConstructProjectileStrikeReceiver. Those two dispatch on the
 * concrete parameter type and throw for any type they do not know. The factory keeps no state of
 * its own.
 */
using System;
using UnityEngine;


public class ProjectileFactory
{
	public ProjectileFactory()
	{
	}
	
	public Projectile ConstructProjectile(ProjectileParameters parameters, Transform transform, AnalyticsAttributes.EnemyTypeHit.EnemyType throwerType)
	{
		// The projectile spawns at the given transform's position and rotation, so the thrower's
		// facing carries over; ProjectileMover_StraightLine reads that facing when it is aimed.
		GameObject projectile = UnityEngine.Object.Instantiate(parameters.Prefab, transform.position, transform.rotation) as GameObject;
		ProjectileBridge bridge = projectile.GetOrCreateComponent<ProjectileBridge>();
        
        // The multiplier is sampled once here, so a later change to the current scale-up does not
        // affect projectiles already built.
        float damageMultiplier = SingletonBehaviour<EnemyScaleUpManager>.Instance.CurrentScaleUp.damageMultiplier;
		
		Projectile result = new Projectile(this, parameters.ProjectileMoverParameters, parameters.ProjectileStrikeReceiverParameters, bridge, parameters.StrikeDistance, parameters.AttackParameters, parameters.StopsOnImpact, parameters.TrailEffects, throwerType, damageMultiplier);
		bridge.MakePlayerTargetable();
		// audioCue is read only when LaunchTowards plays effects, so setting it after construction
		// is in time as long as the launch comes later.
		if (parameters.LoopingProjectileAudio != null) bridge.audioCue = parameters.LoopingProjectileAudio;
		return result;
	}
	
	/// <summary>
	/// Dispatch is by the runtime type of the asset. A null parameters object matches none of the
	/// checks and reaches the exception.
	/// </summary>
	public ProjectileMover ConstructProjectileMover(ProjectileMoverParameters parameters, Transform transform)
	{
		if (parameters is ProjectileMover_StraightLineParameters) return ConstructProjectileMover_StraightLine(parameters as ProjectileMover_StraightLineParameters, transform);
		if (parameters is ProjectileMover_ArcToTargetParameters) return ConstructProjectileMover_ArcToTarget(parameters as ProjectileMover_ArcToTargetParameters, transform);
		if (parameters is ProjectileMover_DropDownParameters) return ConstructProjectileMover_DropDown(parameters as ProjectileMover_DropDownParameters, transform);
		throw new Exception("Don't know how to construct projectile mover from " + parameters);
	}
	
	ProjectileMover ConstructProjectileMover_StraightLine(ProjectileMover_StraightLineParameters parameters, Transform transform)
	{
		return new ProjectileMover_StraightLine(transform, parameters.Speed, parameters.VisualHeight);
	}
	
	ProjectileMover ConstructProjectileMover_ArcToTarget(ProjectileMover_ArcToTargetParameters parameters, Transform transform)
	{
		return new ProjectileMover_ArcToTarget(transform, parameters.Speed, parameters.InitialUpwardsSpeed, parameters.TargetHeight);
	}
	
	ProjectileMover ConstructProjectileMover_DropDown(ProjectileMover_DropDownParameters parameters, Transform transform)
	{
		return new ProjectileMover_DropDown(transform, parameters.Speed);
	}
	
	/// <summary>
	/// Uses the same dispatch as for movers. The BreakOnHit receiver is given the projectile and
	/// bridge so that, once broken, it can swap the mover and schedule actions.
	/// </summary>
	public ProjectileStrikeReceiver ConstructProjectileStrikeReceiver(ProjectileStrikeReceiverParameters parameters, Projectile projectile, ProjectileBridge bridge)
	{
		if (parameters is ProjectileStrikeReceiver_NoResponseParameters) return ConstructProjectileStrikeReceiver_NoResponse(parameters as ProjectileStrikeReceiver_NoResponseParameters);
		if (parameters is ProjectileStrikeReceiver_BreakOnHitParameters) return ConstructProjectileStrikeReceiver_BreakOnHit(parameters as ProjectileStrikeReceiver_BreakOnHitParameters, projectile, bridge);
		throw new Exception("Don't know how to construct projectile strike receiver from " + parameters);
	}
	
	ProjectileStrikeReceiver ConstructProjectileStrikeReceiver_NoResponse(ProjectileStrikeReceiver_NoResponseParameters parameters)
	{
		return new ProjectileStrikeReceiver_NoResponse();
	}
	
	ProjectileStrikeReceiver ConstructProjectileStrikeReceiver_BreakOnHit(ProjectileStrikeReceiver_BreakOnHitParameters parameters, Projectile projectile, ProjectileBridge bridge)
	{
		// The break mover is built now, during the Projectile constructor, on the projectile's own
		// transform. ReplaceMover later installs it without calling SetTarget.
		return new ProjectileStrikeReceiver_BreakOnHit(projectile, bridge, parameters.BreakTags, parameters.BreakActions, ConstructProjectileMover(parameters.ProjectileMoverParameters, bridge.Transform));
	}
}
