/*
 * Drives one thrown projectile. The constructor builds its mover and strike receiver through the
 * factory and wires them into the scene-side bridge. LaunchTowards arms movement and impact toward
 * a target, and the bridge's per-frame Update calls Update here. Each frame the mover advances
 * and, while impact is armed, the projectile hits the target once their x positions come within
 * the strike distance. Two flags, m_CanMove and m_CanImpact, gate those two halves, and strike
 * receivers and StopProjectileAfterDistance can clear them from outside.
 */
using UnityEngine;

public class Projectile
{
	public Projectile(ProjectileFactory factory, ProjectileMoverParameters moverParameters, ProjectileStrikeReceiverParameters strikeReceiverParameters, ProjectileBridge bridge, float strikeDistance, AttackParameters attackParameters, bool StopsOnImpact, CombatEffectData[] trailEffects, AnalyticsAttributes.EnemyTypeHit.EnemyType throwerType, float damageMultiplier)
	{
		Bridge = bridge;
		// The mover and strike receiver are built first, and InitializeProjectile runs after both,
		// so the bridge holds this projectile and its receiver before any strike is routed through
		// it.
		Mover = factory.ConstructProjectileMover(moverParameters, Bridge.transform);
		StrikeReceiver = factory.ConstructProjectileStrikeReceiver(strikeReceiverParameters, this, Bridge);
		Bridge.InitializeProjectile(this, StrikeReceiver);
		m_StrikeDistance = strikeDistance;
		m_AttackParameters = attackParameters;
		m_StopsOnImpact = StopsOnImpact;
		this.trailEffects = trailEffects;
		m_ThrowerType = throwerType;
		this.damageMultiplier = damageMultiplier;
	}
	
	private ProjectileBridge Bridge { get; set; }
	private ProjectileMover Mover { get; set; }
	private ProjectileStrikeReceiver strikeReceiver;
	private ProjectileStrikeReceiver StrikeReceiver
	{
		get { return strikeReceiver; }
		// Setting the receiver also pushes it into the bridge, because the bridge forwards the
		// strikes it receives to Bridge.StrikeReceiver; the two must stay in step.
		set
		{
			strikeReceiver = value;
			Bridge.StrikeReceiver = value;
		}
	}
	
	public Transform Transform { get { return Bridge == null ? null : Bridge.transform; } }
	public Animation Animation { get { return Bridge == null ? null : Bridge.animation; } }
	public AnalyticsAttributes.EnemyTypeHit.EnemyType ThrowerType { get { return m_ThrowerType; } }
	
	/// <summary>
	/// Does nothing if the bridge or its GameObject is gone. Otherwise it moves the object to layer
	/// 15, arms movement and impact, aims the mover, starts any animation, attaches the trail
	/// effects and enables timed removal.
	/// </summary>
	public void LaunchTowards(ProjectileTarget target)
	{
		
		if(Bridge == null || Bridge.gameObject == null)
		{
			return;
		}
		
		Bridge.gameObject.layer = 15;
		m_CanMove = true;
		Mover.SetTarget(target);
		m_Target = target;
		m_CanImpact = true;
		if (Animation != null) Animation.Play();
		
		Bridge.CreateEffects(trailEffects);
		
		ActivateDestroyAfterTime();
		
	}
	
	
	public void ActivateDestroyAfterTime()
	{
		// Only enables a DestroyAfterTime component that is already present and never adds one, so
		// a prefab without it gets no timed removal from here.
		if(Bridge == null || Bridge.gameObject == null)
		{
			return;
		}
		
		DestroyAfterTime destroy = Bridge.gameObject.GetComponent<DestroyAfterTime>();
		
		if(destroy != null)
		{
			destroy.enabled = true;
		}
	}
	
	public void Destroy()
	{
		// Both flags are cleared first, so a later Update call on this object neither moves nor
		// strikes.
		m_CanMove = false;
		m_CanImpact = false;
		if (Bridge != null) Bridge.Destroy();
	}
	
	public void StopMoving()
	{
		m_CanMove = false;
	}
	
	public void StopImpacting()
	{
		m_CanImpact = false;
	}
	
	public void ReplaceMover(ProjectileMover newMover)
	{
		Mover = newMover;
	}
	
		
	/// <summary>
	/// The hit test compares x only. With m_StrikeDistance 0.5, a projectile at x 3.2 and a target
	/// at x 3.6 differ by 0.4 and strike whatever their heights. A Vector3ProjectileTarget has no
	/// GameObject, so it is never attacked.
	/// </summary>
	public void Update(float deltaTime)
	{
		if (m_CanMove) Mover.Update(deltaTime);
		
		if (m_CanImpact && m_Target != null)
		{			
			if (Mathf.Abs(m_Target.Position.x - Transform.position.x) < m_StrikeDistance)
			{
				GameObject target = m_Target.AsGameObject;
				if (target != null) AttackTarget(target);
			}
		}
	}
		
	void AttackTarget(GameObject targetGameObject)
	{
		StrikeReceiver strikeReceiver = targetGameObject.GetInterfaceComponent<StrikeReceiver>();
		if (strikeReceiver != null)
		{
			// The projectile's own receiver becomes NoResponse as soon as the target has any
			// StrikeReceiver, so from then on strikes on the projectile are ignored, even if the
			// target declines the impact.
			StrikeReceiver = new ProjectileStrikeReceiver_NoResponse();
			
			CombatAttack attack = new CombatAttack(m_AttackParameters, Bridge.gameObject, targetGameObject);
			// Damage is scaled by the multiplier captured at construction; for example, 10 damage
			// times 1.5 gives 15.
			attack.Damage *= damageMultiplier;
			CombatContact contact = attack.AddContact(targetGameObject, null);
			bool impacted = strikeReceiver.WillImpact(contact);
			// If WillImpact is false, m_CanImpact stays set and the whole check repeats on the
			// next frame.
			if (impacted)
			{
				m_CanImpact = false;
				strikeReceiver.ReceiveStrike(contact);
				// Follow-up actions from Actions2 are scheduled on the projectile's own
				// ActionController, with the contact as their context.
				if (m_AttackParameters.Actions2.Count > 0) Bridge.ScheduleCombatActions(m_AttackParameters.Actions2, contact);
				if (m_StopsOnImpact) StopMoving();
			}
		}
	}
		
	private CombatEffectData[] trailEffects;
	private bool m_CanMove;
	private ProjectileTarget m_Target;
	private bool m_CanImpact;
	private float m_StrikeDistance;
	private AttackParameters m_AttackParameters;
	private bool m_StopsOnImpact;
	
	private AnalyticsAttributes.EnemyTypeHit.EnemyType m_ThrowerType;
	
	private float damageMultiplier;
}
