/*
 * Runs a ranged enemy that fires projectiles through a ProjectileLauncher, cycling through the
 * configured attack types. StartAttacking arms a countdown and sets the number of throws. Update
 * counts down and fires once the countdown reaches zero and the enemy is not reacting. A
 * successful shot disarms the countdown and moves on to the next type. The launcher's callbacks
 * then either restart the countdown, give up the combat token, or end the behaviour, depending on
 * the throws left and the exit flags.
 */
using UnityEngine;

public class AIBehaviour_RangedAttack : AIBehaviour
{
	private AIBehaviour_RangedAttackParameters m_Parameters = null;
    private EnemyController m_EnemyController = null;
    private ProjectileLauncher m_ProjectileLauncher = null;
    private CombatController m_CombatController = null;
    private int m_CurrentAttackIndex = 0;
    private int m_ThrowsLeftThisAttack = 0;
    
    /// <summary>
    /// PositiveInfinity means no shot is pending, since subtracting deltaTime from infinity leaves
    /// it infinite and Update never fires.
    /// </summary>
    private float m_TimeTillFire = float.PositiveInfinity;
    /// <summary>
    /// This is the delay applied when the next reload finishes. Before any shot it holds
    /// InitialDelay.
    /// </summary>
    private float m_NextDelay = float.PositiveInfinity;

	/// <summary>
	/// The default is a no-op, so callers that never set a callback still work.
	/// </summary>
	private System.Action FinishedBehaviour = () => { return; };

	public AIBehaviour_RangedAttack( AIBehaviour_RangedAttackParameters parameters, EnemyController enemyController )
	{
		m_Parameters = parameters;
        m_EnemyController = enemyController;
        m_CombatController = enemyController.GetOrCreateComponent<CombatController>();
        // The launcher is only created when Attacks has entries. Start, Update and the other
        // members use it without a check, so at least one attack must be configured.
        if(m_Parameters.Attacks.Length > 0)
        {
            m_ProjectileLauncher = new ProjectileLauncher(m_Parameters.ProjectileLauncherParameters, enemyController.gameObject, m_Parameters.Attacks[0].Type, parameters.TotalAmmo);
            m_ProjectileLauncher.FinishedProjectileAttack = OnFinishedProjectileAttack;
            m_ProjectileLauncher.FinishedReloading = OnFinishedReloading;
            m_ProjectileLauncher.FinishedReloadFail = OnFinishedReloadFail;
        }
        
        m_NextDelay = m_Parameters.InitialDelay;
	}
	
	public override void Start ()
	{
        m_ProjectileLauncher.Start();
		m_ProjectileLauncher.SetTarget( new TransformProjectileTarget( PlayerController.LocalPlayer.transform ) );
	}
	
	public override void OnEnemyDestroyed()
	{
		m_ProjectileLauncher.DestroyProjectile();
	}
	
	public override void StartAttacking ()
	{

		m_TimeTillFire = m_Parameters.InitialDelay;
		m_ThrowsLeftThisAttack = m_Parameters.ThrowsPerAttack;
	}
	
	public override void OnStart ()
	{
		m_ProjectileLauncher.ResetState();
	}
	
	public override void OnExit ()
	{
		m_ProjectileLauncher.NoneState();
	}
	
	public override void Update ( float deltaTime, EnemyState state )
	{
		m_TimeTillFire -= deltaTime;
		// The countdown keeps falling while the enemy reacts, so a shot that came due during a
		// reaction fires on the first frame after the reaction ends.
		if( m_TimeTillFire <= 0 && !m_CombatController.IsReacting())
		{
			TryToFire();
		}
        
        if(!m_CombatController.IsReacting())
        {
            m_ProjectileLauncher.Update( deltaTime );
        }
	}
	
	public override void LateUpdate( float deltaTime, EnemyState state )
	{
	}
	
	public override void StopTryingToAttack()
	{
		m_EnemyController.RemoveCombatToken();
	}

	public override void Impacted ()
	{
		StopTryingToAttack();
	}

	public override bool CanAttack()
	{
		return !m_CombatController.IsInCombat();
	}
	
	private bool HasAttacksRemaining()
	{
		return m_CurrentAttackIndex < m_Parameters.Attacks.Length;
	}
	
	private void TryToFire()
	{
		if(m_ProjectileLauncher.TryToFire())
		{
			SingletonBehaviour< AICoordinator >.Instance.OnEnemyAttacking( m_EnemyController );
			
			SetupNextAttack();
		}
	}
	
	private void SetupNextAttack()
	{
	    // The delay comes from the attack just fired, before the index moves on. With Attacks [A:
	    // 1, B: 2], firing A sets the delay to 1 and the next type to B. Firing B sets the delay
	    // to 2 and wraps the index back to 0, so the next type is A.
	    m_NextDelay = m_Parameters.Attacks[m_CurrentAttackIndex].DelayTillNext;
		m_TimeTillFire = float.PositiveInfinity;
		// OnFinishedReloading and OnFinishedProjectileAttack read this count to decide whether the
		// attack is over.
		m_ThrowsLeftThisAttack--;
		
		++m_CurrentAttackIndex;
		if( m_CurrentAttackIndex >= m_Parameters.Attacks.Length )
			m_CurrentAttackIndex = 0;
		
		m_ProjectileLauncher.SetNextLaunchType( m_Parameters.Attacks[m_CurrentAttackIndex].Type );

		//if it's working with just one enemy, it's not very fun to dodge ranged attacks, so we just convert to a ground raider
		if( m_Parameters.ConvertToMeleeWhenAlone )
		{
			if ( SingletonBehaviour< AICoordinator >.Instance != null && SingletonBehaviour< AICoordinator >.Instance.GetEnemyCount() == 1 )
			{
				m_ProjectileLauncher.Ammo = 0;
			}
		}
	}
	
	private void OnFinishedReloading()
	{
		// With ThrowsPerAttack = 2, the first reload sees 1 left and re-arms the timer with
		// m_NextDelay. The second sees 0 and gives up the combat token.
		if( m_ThrowsLeftThisAttack > 0 )
		{
			m_TimeTillFire = m_NextDelay;
		}
		else
		{
            StopTryingToAttack();
		}
	}

	public override void SetFinishedBehaviour( System.Action OnFinishedBehaviour )
	{
		FinishedBehaviour = OnFinishedBehaviour;
	}

	private void OnFinishedReloadFail()
	{
		// This is in place for the ground raid type enemies that aren't done when the
		// reload fails.
		m_EnemyController.RemoveCombatToken();
		// When the reload fails, the token is always released, but the behaviour ends only if
		// ExitWhenOutOfAmmo is set.
		if( m_Parameters.ExitWhenOutOfAmmo )
			FinishedBehaviour?.Invoke();
	}
	
	private void OnFinishedProjectileAttack()
	{
		// With ExitWhenAttackComplete set, every finished projectile attack ends the behaviour.
		// Otherwise the token is given up only once no throws are left.
		if( m_Parameters.ExitWhenAttackComplete )
		{
			m_EnemyController.RemoveCombatToken();
			FinishedBehaviour?.Invoke();
		}
        else if(m_ThrowsLeftThisAttack <= 0)
        {
            StopTryingToAttack();
        }
	}
}
