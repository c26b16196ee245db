using System;
using UnityEngine;

/// <summary>
/// Plain class, not a MonoBehaviour, so Unity never calls its Start or Update. The owning component
/// calls Start, and state-machine methods receive deltaTime and state. Instances are built per
/// GameObject by BehaviourFactoryInterface. Passing null to SetFinishedBehaviour clears the
/// callback.
/// </summary>
public abstract class AIBehaviour
{
	protected AIBehaviour () { }

	//called once on creation of instance of behaviour.
	public abstract void Start();
	
	//called when switching to this behaviour in the state machine
	public abstract void OnStart();
	
	//called every unity update. Passes in an 'EnemyState' object.
	//This object contains all of the variables that are absolute necessary to the state machine.
	//Apart from const information, and references to other objects, nobody else should know about this stuff
	public abstract void Update(float deltaTime, EnemyState state);

	// Currently used to process analytics before state is changed
	public abstract void LateUpdate (float deltaTime, EnemyState state);

	//called when switching away from this behaviour in the state machine
	public abstract void OnExit();

	//called whenever the character is given the permission to attack
	public abstract void StartAttacking();
	
	//called when permission to attack is taken away
	public abstract void StopTryingToAttack();
	
	//called when the player attack interrupts and enemy call
	public abstract void Impacted();

	//called when it has been determined the enemy has died
	public abstract void OnEnemyDestroyed();

	//called to determine if it is possible to start an attack
	//for example some enemies might not be able to attack because they are switching state
	public abstract bool CanAttack();

	//This is a lambda function that is called once when the AI behaviour has completed.
	//Once it has been called, it is then set to null.
	//It becomes the job of the script assigned the custom behaviour to reset this function for another callback
	public abstract void SetFinishedBehaviour(Action OnFinishedBehaviour);
}
