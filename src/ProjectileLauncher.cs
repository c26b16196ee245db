/*
 * Runs one thrower's throw cycle as a state machine: TryToFire moves Holding to Throwing, then the
 * owner's per-frame Update counts down the launch's ReleaseTime, releases the projectile and
 * starts Reloading, and after ReloadTime returns to Holding or, with no ammo, to None. The
 * projectiles thrown are kept until their transforms are gone or DestroyProjectile destroys them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A thrower's hand: while holding a projectile it may fire; the throw releases the projectile at
/// the target after the launch's release time, then it reloads, which fails once the ammo is gone.
/// It keeps the projectiles it threw until they are destroyed (each moves itself through its bridge).
/// </summary>
public class ProjectileLauncher
{
	private enum State { None, Holding, Throwing, Reloading }

	/// <summary>
	/// These start as empty delegates so Update can invoke them without null checks.
	/// </summary>
	public Action FinishedProjectileAttack = () => { };
	public Action FinishedReloading = () => { };
	public Action FinishedReloadFail = () => { };
	public int Ammo;

	private ProjectileLauncherParameters m_Parameters;
	private GameObject m_Owner;
	private ProjectileLaunchType m_LaunchType;
	private ProjectileTarget m_Target;
	private State m_State = State.None;
	private float m_Timer;
	private List<Projectile> m_Projectiles = new List<Projectile>();
	private ProjectileFactory m_Factory = new ProjectileFactory();

	public ProjectileLauncher(ProjectileLauncherParameters parameters, GameObject owner, ProjectileLaunchType launchType, int ammo)
	{
		m_Parameters = parameters;
		m_Owner = owner;
		m_LaunchType = launchType;
		Ammo = ammo;
	}

	public void Start()
	{
		ResetState();
	}

	public void SetTarget(ProjectileTarget target)
	{
		m_Target = target;
	}

	public void SetNextLaunchType(ProjectileLaunchType launchType)
	{
		m_LaunchType = launchType;
	}

	public void ResetState()
	{
		// With no ammo the launcher goes to None, so TryToFire refuses until ammo is added and
		// ResetState runs again.
		m_State = Ammo > 0 ? State.Holding : State.None;
	}

	public void NoneState()
	{
		m_State = State.None;
	}

	public bool TryToFire()
	{
		// FindLaunch falls back to the first launch when none matches, so this is null only when
		// no launches are set.
		ProjectileLauncherParameters.Launch launch = m_Parameters != null ? m_Parameters.FindLaunch(m_LaunchType) : null;
		if (m_State != State.Holding || Ammo <= 0 || launch == null || m_Target == null)
		{
			return false;
		}
		// Ammo is spent when the throw starts, so the reload after the last throw sees 0 and ends
		// with FinishedReloadFail.
		Ammo--;
		m_State = State.Throwing;
		m_Timer = launch.ReleaseTime;
		if (launch.ThrowAnimation != null)
		{
			m_Owner.GetOrCreateComponent<CombatAnimation>().CrossFadeCombatAnimation(launch.ThrowAnimation, 0.1f);
		}
		return true;
	}

	public void Update(float deltaTime)
	{
		m_Projectiles.RemoveAll(p => p.Transform == null);
		// The timer runs down in every state but is read only while Throwing or Reloading; with
		// ReleaseTime 0.3 and 0.1 s frames, the third Update releases.
		m_Timer -= deltaTime;
		if (m_State == State.Throwing && m_Timer <= 0f)
		{
			Release();
			m_State = State.Reloading;
			m_Timer = m_Parameters.ReloadTime;
			if (m_Parameters.ReloadAnimation != null)
			{
				m_Owner.GetOrCreateComponent<CombatAnimation>().CrossFadeCombatAnimation(m_Parameters.ReloadAnimation, 0.1f);
			}
			FinishedProjectileAttack();
		}
		else if (m_State == State.Reloading && m_Timer <= 0f)
		{
			m_State = Ammo > 0 ? State.Holding : State.None;
			if (Ammo > 0) FinishedReloading(); else FinishedReloadFail();
		}
	}

	public void DestroyProjectile()
	{
		foreach (Projectile projectile in m_Projectiles)
		{
			projectile.Destroy();
		}
		m_Projectiles.Clear();
		// None blocks firing until ResetState is called.
		m_State = State.None;
	}

	private void Release()
	{
		// The launch is looked up again here, so SetNextLaunchType called mid-throw changes what
		// is released.
		ProjectileLauncherParameters.Launch launch = m_Parameters.FindLaunch(m_LaunchType);
		if (launch == null || launch.Projectile == null || m_Target == null)
		{
			return;
		}
		EnemyController enemy = m_Owner.GetComponent<EnemyController>();
		AnalyticsAttributes.EnemyTypeHit.EnemyType thrower = enemy != null && enemy.EnemyParameters != null ? enemy.EnemyParameters.AnalyticsEnemyType : default(AnalyticsAttributes.EnemyTypeHit.EnemyType);
		Projectile projectile = m_Factory.ConstructProjectile(launch.Projectile, m_Owner.transform, thrower);
		projectile.LaunchTowards(m_Target);
		m_Projectiles.Add(projectile);
	}
}
