/*
 * Builds a ranged behaviour and an out-of-ammo behaviour from two factories on Awake, and starts
 * the enemy on the ranged one.
 */
using UnityEngine;

public class AIBehaviourComponent_Ranged : AIBehaviourComponent
{
	public BehaviourFactoryInterface NoAmmoBehaviour;
	public BehaviourFactoryInterface RangedBehaviour;
	
	private AIBehaviour NoAmmoBehaviourInstance;
	private AIBehaviour RangedBehaviourInstance;
	
	public void Awake() {
		NoAmmoBehaviourInstance = NoAmmoBehaviour.ConstructBehaviour(gameObject);
		RangedBehaviourInstance = RangedBehaviour.ConstructBehaviour(gameObject);

		if(RangedBehaviourInstance != null)
		{
			// When the ranged behaviour reports it has finished, OutOfAmmo switches the
			// EnemyController to the no-ammo instance.
			RangedBehaviourInstance.SetFinishedBehaviour(OutOfAmmo);
		}
	}
	
	public void Start() {
		RangedBehaviourInstance.Start();
	}
	
	public void OutOfAmmo() {
		GetComponent<EnemyController>().ChangeBehaviour(NoAmmoBehaviourInstance);
	}

	public override AIBehaviour GetInitialBehaviour()
	{
		return RangedBehaviourInstance;
	}	
}
