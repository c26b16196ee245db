using UnityEngine;

/// <summary>
/// Designer asset that builds one AIBehaviour instance for the enemy that owns it.
/// </summary>
public abstract class BehaviourFactoryInterface : ScriptableObject
{
	public abstract AIBehaviour ConstructBehaviour(GameObject Owner);
}
