/*
 * Builds the formation behaviour from the owner's MovementController.
 */
using UnityEngine;

public class AIBehaviour_ToFormationParameters : BehaviourFactoryInterface
{
	public override AIBehaviour ConstructBehaviour( GameObject Owner )
	{
		return new AIBehaviour_ToFormation( Owner.GetComponent< MovementController >() );
	}
}
