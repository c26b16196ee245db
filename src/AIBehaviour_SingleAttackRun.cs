/*
 * Runs a melee enemy through a single attack run: it picks an attack, moves into range, attacks,
 * then backs off. StopTryingToAttack only raises a flag, and the next Update does the real stop:
 * it gives back the combat token, stops the approach and backs off. With
 * WaitUntilRetreatBeforeAttack set, CanAttack stays false until the back-off completes. The
 * finished callback runs from EnemyController's AttackCompleted event, which the behaviour
 * subscribes to in OnStart and leaves in OnExit.
 */
using UnityEngine;
using System;

public class AIBehaviour_SingleAttackRun : AIBehaviour
{
	private GameObject owningObject;
	private EnemyController enemyControl;
	private MovementController movementControl;
	private CombatController combatControl;

	/// <summary>
	/// When true, the enemy cannot attack again until its back-off move ends.
	/// </summary>
	private bool waitUntilRetreatBeforeAttack = false;

	private System.Action FinishedBehaviour = () => { return; };

	private bool ShouldBeAttacking = false;
	private AttackParameters currentAttackParameters = null;
	/// <summary>
	/// CanAttack reports false while this is set. EnableAttacks clears it from the back-off
	/// callback.
	/// </summary>
	private bool AttackDisabled = false;
	/// <summary>
	/// Set by StopTryingToAttack and handled at the end of the next Update, so repeated calls
	/// within a frame lead to a single stop.
	/// </summary>
	private bool ShouldStopTryingToAttack = false;

	public AIBehaviour_SingleAttackRun( AIBehaviour_SingleAttackRunParameters inParameters, EnemyController inEnemyControl, MovementController inMovementControl, CombatController inCombatControl )
	{
		enemyControl = inEnemyControl;
		owningObject = enemyControl.gameObject;
		movementControl = inMovementControl;
		combatControl = inCombatControl;
		waitUntilRetreatBeforeAttack = inParameters.WaitUntilRetreatBeforeAttack;
	}

	public override void Start ()
	{
	}
	
	public override void OnEnemyDestroyed()
	{
		// Calls OnExit so the AttackCompleted handler is removed when the enemy is destroyed.
		OnExit();
	}

	public override void StartAttacking ()
	{
		if( !ShouldBeAttacking )
		{
			ShouldBeAttacking = true;
			currentAttackParameters = enemyControl.SelectAttack();
		}
		// A null attack selection ends the run as an invalid state does: the next Update gives the
		// token back and backs off.
		if( currentAttackParameters == null )
		{
			StopTryingToAttack();
			return;
		}
		movementControl.StartMoveCloseForAttack( null, currentAttackParameters.AttackRange ); // null target to start attack.
	}

	public override void StopTryingToAttack()
	{
		//spam bug fix with deferring this call to the update instead.
		ShouldStopTryingToAttack = true;
		ShouldBeAttacking = false;
	}

	private void StopAttackInternal()
	{
		ShouldBeAttacking = false;

		enemyControl.RemoveCombatToken();
		currentAttackParameters = null;
		movementControl.StopMoveCloseForAttack();
		if( waitUntilRetreatBeforeAttack )
		{
			AttackDisabled = true;
			// EnableAttacks is passed as the back-off callback, so attacks come back only once the
			// retreat finishes.
			movementControl.StartBackOff( EnableAttacks );
		}
		else
		{
			AttackDisabled = false;
			movementControl.StartBackOff( null );
		}
	}

	public void EnableAttacks()
	{
		AttackDisabled = false;
	}

	public override void Impacted ()
	{
		StopTryingToAttack();
	}
	
	public override void OnStart ()
	{
		enemyControl.ResetState();
		// This pairs with the removal in OnExit. Without OnExit, calling OnStart again would add
		// the handler a second time.
		enemyControl.AttackCompleted += OnCompletedAttack;
	}
	
	public override void OnExit ()
	{
		enemyControl.AttackCompleted -= OnCompletedAttack;
		currentAttackParameters = null;
	}

	public override void Update ( float deltaTime, EnemyState currentState )
	{
		movementControl.enabled = !combatControl.IsInCombat();
		
		bool ShouldAttack = ShouldIAttackNow( currentState );
		if( ShouldAttack )
		{
			RequestAttack( currentAttackParameters );
		}

		//spam bug fix.
		if( ShouldStopTryingToAttack )
		{
			ShouldStopTryingToAttack = false;
			// The stop runs after the attack check, so a stop raised inside ShouldIAttackNow on
			// this frame is handled before Update returns.
			StopAttackInternal();
		}
	}

	public override void LateUpdate( float deltaTime, EnemyState state )
	{
		movementControl.enabled = !combatControl.IsInCombat();
	}

	public override bool CanAttack()
	{
		return !combatControl.IsInCombat() && !AttackDisabled;
	}

	private bool ShouldIAttackNow( EnemyState currentState )
	{
		bool bResult = true;

		if( !ShouldBeAttacking )
		{
			bResult = false;
		}

		CombatAttackComponent attackingComp = owningObject.GetComponent< CombatAttackComponent >();
		if( attackingComp.IsAttacking() )
		{
			bResult = false;
		}

		if( currentState == null || !currentState.HasAttacks() ) // No valid state, no attacks.
		{
			// An invalid state only raises the deferred stop, and the same Update then carries it
			// out.
			StopTryingToAttack();
			bResult = false;
		}

		GameObject target = PlayerController.LocalPlayer.gameObject;
		if( !InRangeToAttack( target ) )
		{
			bResult = false;
		}

		return bResult;
	}

	private bool InRangeToAttack( GameObject target )
	{
		bool bResult = false;

		if( target != null && currentAttackParameters != null )
		{
			//only look at the X axis for the case of 2D; Jumpo will jump to you if he's close to the side.
			float dist = Mathf.Abs( target.transform.position.x - owningObject.transform.position.x );
			// With the player at x = 3, the enemy at x = 1 and an AttackRange of 2.5, dist is 2,
			// so the enemy attacks.
			bResult = dist < currentAttackParameters.AttackRange;
		}

		return bResult;
	}

	private void RequestAttack( AttackParameters atkParams )
	{
		if( atkParams == null )
			return;
		
		GameObject target = GameObject.FindGameObjectWithTag( "Player" );
		CombatAttack attack = new CombatAttack( atkParams, owningObject, target );
		combatControl.RequestAttack( attack );
		SingletonBehaviour< AICoordinator >.Instance.OnEnemyAttacking( enemyControl );
	}

	private void OnCompletedAttack()
	{
		// Invoked on every AttackCompleted event raised while the handler is subscribed.
		FinishedBehaviour?.Invoke();
	}

	public override void SetFinishedBehaviour( System.Action OnFinishedBehaviour )
	{
		FinishedBehaviour = OnFinishedBehaviour;
	}
}
