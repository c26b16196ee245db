/*
 * Holds the inspector settings for the repeating melee behaviour and builds it with the owner's
 * EnemyController, MovementController and CombatController components.
 */
using UnityEngine;

public class AIBehaviour_MultiAttackMaintainParameters : BehaviourFactoryInterface {

	[InspectorTooltip("Number of attacks to launch before retreating. Optional: 0 will attack indefinetly.")]
	public int NumAttacksForRetreat = 0;

	public override AIBehaviour ConstructBehaviour(GameObject Owner)
	{
		// The components are fetched once here. The behaviour reads the EnemyController's
		// gameObject at construction, so the owner needs an EnemyController.
		return new AIBehaviour_MultiAttackMaintain( this, Owner.GetComponent< EnemyController >(), Owner.GetComponent< MovementController >(), Owner.GetComponent< CombatController >() );
	}
}
