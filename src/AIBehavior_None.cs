/*
 * A behaviour that does nothing: all callbacks are empty and it can never attack.
 */
using System;

public class AIBehavior_None : AIBehaviour
{
	public AIBehavior_None() {
	}

	public override void OnStart() {
	}

	public override void OnExit() {
	}

	public override void Update(float deltaTime, EnemyState state) {
	}

	public override void LateUpdate(float deltaTime, EnemyState state) {
	}

	public override void Start() {
	}

	public override void StartAttacking() {
	}

	public override void StopTryingToAttack() {
	}

	public override void Impacted() {
	}

	public override void OnEnemyDestroyed() {
	}

	public override bool CanAttack() {
		return false;
	}

	/// <summary>
	/// The callback is dropped, so this behaviour never reports itself finished.
	/// </summary>
	public override void SetFinishedBehaviour(Action OnFinishedBehaviour) {
	}
}
