using UnityEngine;

/// <summary>
/// True if the object's PlayerController is in the given state
/// </summary>
public class HasPlayerState : ScriptableObject, ConditionInterface<GameObject> 
{
	[ObjectAsType("Parameters/Player/PlayerStates")]
	public PlayerState State;
	
	#region ConditionInterface implementation
	public bool IsValid(GameObject gameObject)
	{ 
		PlayerController pc = gameObject.GetComponent<PlayerController>();
		// Objects without a PlayerController are never in any state.
		if( pc != null)
		{ return pc.IsInState(State); }
		return false;
	}
	#endregion

}
