/*
 * Runs a basic melee enemy that makes one attack per StartAttacking call. Each frame Update checks
 * whether the enemy may attack now. If so, it requests an attack chosen by EnemyController and
 * schedules an Invoke on EnemyController, and that pending invoke works as a cooldown. Failing
 * checks are logged, and an invalid state or being out of range is reported to the coordinator as
 * giving up.
 */
using UnityEngine;
using System;

public class AIBehaviour_Reference : AIBehaviour
{
	protected GameObject owningObject;
	protected MovementController movementControl;
	protected CombatController combatControl;
	protected EnemyController enemyControl;
	protected bool ShouldBeAttacking = false;

	/// <summary>
	/// This constructor leaves every field null. Start and the attack checks read owningObject, so
	/// it must be set before they run.
	/// </summary>
	public AIBehaviour_Reference()
	{
	}

	public AIBehaviour_Reference( GameObject inObject, MovementController inMovementControl, CombatController inCombatControl )
	{
		owningObject = inObject;
		movementControl = inMovementControl;
		combatControl = inCombatControl;
	}


	public override void OnStart ()
	{
	}
	
	public override void OnExit ()
	{
	}

	public override void Start ()
	{
		// enemyControl is only set here, which is why Update checks it for null before scheduling
		// the cooldown.
		enemyControl = owningObject.GetComponent< EnemyController >();
	}
	
	public override void OnEnemyDestroyed()
	{
	}

	public override void StartAttacking ()
	{
		ShouldBeAttacking = true;
		movementControl.SetSafeZone( 0.5f, 1.5f );
	}

	public override void StopTryingToAttack()
	{
		ShouldBeAttacking = false;
	}

	public override void Impacted ()
	{
		StopTryingToAttack();
	}

	public override void Update ( float deltaTime, EnemyState currentState )
	{
		bool ShouldAttack = ShouldIAttackNow( currentState );
		if( ShouldAttack )
		{
			NTExtensions.LogTime( "Able to attack" + ShouldAttack );
			RequestAttack( currentState );

			if( enemyControl != null )
			{
				// This schedules the named call on EnemyController after TimeBetweenAttacks.
				// ShouldIAttackNow blocks attacks while that call is still pending.
				enemyControl.Invoke("DelayBetweenAttacks", currentState.TimeBetweenAttacks );
			}
		}
	}

	public override void LateUpdate( float deltaTime, EnemyState state )
	{
	}

	private void DelayBetweenAttacks()
	{
	}

	private bool ShouldIAttackNow( EnemyState currentState )
	{
		bool bResult = true;

		if( !ShouldBeAttacking )
		{
			NTExtensions.LogTime( "EnemyC not attacking because I shouldn't be attacking (Coordinator decision) ");
			bResult = false;
		}

		EnemyController enemyController = owningObject.GetComponent< EnemyController >();
		// IsInvoking stays true until the scheduled call runs, so no attack happens during the
		// cooldown.
		if( enemyController != null && enemyController.IsInvoking( "DelayBetweenAttacks" ) )
		{
			NTExtensions.LogTime( "EnemyC not attacking because of DelayBetweenAttacks spam prevention ");
			bResult = false;
		}

		if( currentState == null || !currentState.HasAttacks() ) // No valid state, no attacks.
		{
			NTExtensions.LogTime( "EnemyC not attacking because not state or state invalid ");
			// This report is made on every frame the check fails, even when the enemy was not
			// trying to attack.
			SingletonBehaviour< AICoordinator >.Instance.OnEnemyGivenUp();
			bResult = false;
		}

		GameObject target = GameObject.FindGameObjectWithTag( "Player" );
		if( !InRangeToAttack( target ) )
		{
			NTExtensions.LogTime( "EnemyC not attacking because out of range ");
			SingletonBehaviour< AICoordinator >.Instance.OnEnemyGivenUp();
			bResult = false;
		}

		return bResult;
	}

	private bool InRangeToAttack( GameObject target )
	{
		bool bResult = false;
		if( target != null )
		{
			float sqrDist = Vector3.SqrMagnitude( target.transform.position - owningObject.transform.position );
			// The test uses the full 3D distance and compares squares to avoid a square root. An
			// offset of (1, 1, 1) gives 3, which is below 3.24, so it is in range.
			bResult = sqrDist < (1.8f * 1.8f);
		}

		return bResult;
	}

	private void RequestAttack( EnemyState currentState )
	{
		AttackParameters atkParams = enemyControl.SelectAttack();
		if( atkParams == null )
			return;
		
		GameObject target = GameObject.FindGameObjectWithTag( "Player" );
		CombatAttack attack = new CombatAttack( atkParams, owningObject, target );
		combatControl.RequestAttack( attack );
		// Clearing the flag right after the request limits the enemy to one attack until
		// StartAttacking is called again.
		StopTryingToAttack();
	}

	public override bool CanAttack()
	{
		// Always true, so the enemy is never held back by combat state.
		return true;
	}

	public override void SetFinishedBehaviour( System.Action OnFinishedBehaviour )
	{
	}
}
