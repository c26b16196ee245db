/*
 * Sends the enemy back to formation. OnStart turns movement on, cancels any approach and starts a
 * back-off, and the finished callback runs when the back-off completes. No other member does
 * anything, and CanAttack always returns false.
 */
using UnityEngine;
using System;

public class AIBehaviour_ToFormation : AIBehaviour
{
	private MovementController m_MovementControl = null;
	private System.Action FinishedBehaviour = null;

	public AIBehaviour_ToFormation( MovementController movementControl )
	{
		m_MovementControl = movementControl;
	}
	
	public override void Start ()
	{
	}
	
	public override void StartAttacking ()
	{
	}
	
	public override void OnStart ()
	{
		// Movement is switched on first, since other behaviours turn it off during combat and the
		// back-off needs it running.
		m_MovementControl.enabled = true;
		m_MovementControl.StopMoveCloseForAttack();
		m_MovementControl.StartBackOff( BackoffMoveComplete );
	}

	public void BackoffMoveComplete()
	{
		// The callback is called without a check, so SetFinishedBehaviour must be called before
		// the back-off completes.
		FinishedBehaviour();
	}
	
	public override void OnExit ()
	{
	}
	
	public override void Update ( float deltaTime, EnemyState state )
	{
	}
	
	public override void LateUpdate( float deltaTime, EnemyState state )
	{		
	}

	public override void StopTryingToAttack ()
	{
	}

	public override bool CanAttack()
	{
		return false;
	}

	public override void Impacted ()
	{
	}

	public override void OnEnemyDestroyed()
	{
	}

	public override void SetFinishedBehaviour( System.Action OnFinishedBehaviour )
	{
		FinishedBehaviour = OnFinishedBehaviour;
	}
}
