/*
 * Runs a melee enemy that attacks again and again until it retreats. StartAttacking picks an
 * attack and moves in to its range. Update requests that attack whenever the player is within
 * range on the X axis and no attack is already playing. Each StopTryingToAttack call either picks
 * a new attack and moves in again, or ends the run once the retreat count is reached or the player
 * is dead. EndAttacks gives back the combat token and backs off, and the finished callback runs
 * only when the back-off move completes.
 */
using UnityEngine;
using System;

public class AIBehaviour_MultiAttackMaintain : AIBehaviour
{
	private GameObject owningObject;
	private EnemyController enemyControl;
	private MovementController movementControl;
	private CombatController combatControl;
	private bool ShouldBeAttacking = false;
	private AttackParameters currentAttackParameters = null;
	/// <summary>
	/// Compared with NumAttacksForRetreat in StopTryingToAttack to decide when to retreat.
	/// </summary>
	private int AttacksLaunched = 0;

	private AIBehaviour_MultiAttackMaintainParameters m_Parameters = null;
	/// <summary>
	/// Stays null until SetFinishedBehaviour is called, which is why BackoffMoveComplete checks it
	/// before invoking.
	/// </summary>
	private System.Action FinishedBehaviour;

	public AIBehaviour_MultiAttackMaintain( AIBehaviour_MultiAttackMaintainParameters inParameters, EnemyController inEnemyControl, MovementController inMovementControl, CombatController inCombatControl )
	{
		m_Parameters = inParameters;
		enemyControl = inEnemyControl;
		owningObject = enemyControl.gameObject;
		movementControl = inMovementControl;
		combatControl = inCombatControl;
	}

	public override void Start ()
	{
	}
	
	public override void OnEnemyDestroyed()
	{
	}

	public override void StartAttacking ()
	{
		// The attack is chosen only on the first call, so repeated calls keep the same attack; if
		// SelectAttack returned null, the attacks end.
		if( !ShouldBeAttacking )
		{
			ShouldBeAttacking = true;
			currentAttackParameters = enemyControl.SelectAttack();
		}
		if( currentAttackParameters == null )
		{
			EndAttacks();
			return;
		}
		movementControl.StartMoveCloseForAttack( null, currentAttackParameters.AttackRange ); // null target to start attack.
	}

	public override void StopTryingToAttack()
	{
		GameObject player = PlayerController.LocalPlayer.gameObject;

		CombatHealth playerHealth = player.GetOrCreateComponent<CombatHealth>();
		// With NumAttacksForRetreat = 3, the third request makes AttacksLaunched 3, so the next
		// call retreats. A value of 0 turns the count off, leaving only the player's death or a
		// null selection to end the run.
		if( ( m_Parameters.NumAttacksForRetreat > 0 && AttacksLaunched >= m_Parameters.NumAttacksForRetreat ) || 
		    playerHealth.IsDead)
		{
			EndAttacks();
		}
		else
		{ // RINSE AND REPEAT.
			// Unlike StartAttacking, every pass here selects a fresh attack, so the enemy can vary
			// its attacks between approaches.
			currentAttackParameters = enemyControl.SelectAttack();
			if( currentAttackParameters != null )
			{
				// Update and LateUpdate turn movement off while in combat, so it is switched back
				// on here for the new approach to run.
				movementControl.enabled = true;
				movementControl.StartMoveCloseForAttack( null, currentAttackParameters.AttackRange ); // null target means default to attack.
			}
			else
			{
				EndAttacks();
			}
		}
	}

	public override void Impacted ()
	{
		EndAttacks();
	}

	private void EndAttacks()
	{
		ShouldBeAttacking = false;
		currentAttackParameters = null;
		AttacksLaunched = 0;
		enemyControl.RemoveCombatToken();
		movementControl.StopMoveCloseForAttack();
		// BackoffMoveComplete is handed over as the callback, so the finished behaviour fires only
		// after the back-off move ends.
		movementControl.StartBackOff( BackoffMoveComplete );
	}

	public void BackoffMoveComplete()
	{
		if( FinishedBehaviour != null )
			FinishedBehaviour();
	}

	public override void OnStart ()
	{
		AttacksLaunched = 0;
	}
	
	public override void OnExit ()
	{
	}

	public override void Update ( float deltaTime, EnemyState currentState )
	{
		// This is set in both Update and LateUpdate, so the enemy never moves while
		// CombatController reports combat.
		movementControl.enabled = !combatControl.IsInCombat();
		
		bool ShouldAttack = ShouldIAttackNow( currentState );
		// The null check keeps the enemy from attacking while it backs off, since EndAttacks
		// clears the attack.
		if( ShouldAttack && currentAttackParameters != null )
		{
			RequestAttack( currentAttackParameters );
		}
	}

	public override void LateUpdate( float deltaTime, EnemyState state )
	{
		movementControl.enabled = !combatControl.IsInCombat();
	}

	public override bool CanAttack()
	{
		return !combatControl.IsInCombat();
	}

	private bool ShouldIAttackNow( EnemyState currentState )
	{
		// Every check runs with no early return, and any failing one makes the result false. This
		// expects the owner to carry a CombatAttackComponent.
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
			// The test is strictly less-than. With the player at x = 4, the enemy at x = 2.5 and
			// an AttackRange of 2, dist is 1.5, so the enemy attacks. At dist 2 it does not.
			bResult = dist < currentAttackParameters.AttackRange;
		}

		return bResult;
	}

	private void RequestAttack( AttackParameters atkParams )
	{
		if( atkParams == null )
			return;

		// The CombatAttack target is found by the "Player" tag, while the range check uses
		// PlayerController.LocalPlayer.
		GameObject target = GameObject.FindGameObjectWithTag( "Player" );
		CombatAttack attack = new CombatAttack( atkParams, owningObject, target );
		combatControl.RequestAttack( attack );
		// Tells the coordinator this enemy has started an attack.
		SingletonBehaviour< AICoordinator >.Instance.OnEnemyAttacking( enemyControl );

		// Counted when the request is made, not when the hit lands; each pass starts again at 0 in OnStart and EndAttacks.
		++AttacksLaunched;
	}

	public override void SetFinishedBehaviour( System.Action OnFinishedBehaviour )
	{
		FinishedBehaviour = OnFinishedBehaviour;
	}
}
