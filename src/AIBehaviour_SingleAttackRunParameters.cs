/*
 * Holds the inspector setting for the single-run behaviour and builds it with the owner's
 * EnemyController, MovementController and CombatController.
 */
using UnityEngine;

public class AIBehaviour_SingleAttackRunParameters : BehaviourFactoryInterface {

	public bool WaitUntilRetreatBeforeAttack = false;

	public override AIBehaviour ConstructBehaviour(GameObject Owner)
	{
		return new AIBehaviour_SingleAttackRun( this, Owner.GetComponent< EnemyController >(), Owner.GetComponent< MovementController >(), Owner.GetComponent< CombatController >() );
	}
}
