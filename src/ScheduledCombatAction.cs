using UnityEngine;

/// <summary>
/// An action on a combat context, run Time seconds after it is scheduled if its Condition (when
/// set) holds then. See ActionController.ScheduleCombatActions.
/// </summary>
[System.Serializable]
public class ScheduledCombatAction
{
	public float Time = 0.0f;
	
	[EditInlineNew(typeof(ConditionInterface<CombatContextInterface>))]
	public Object Condition = null;
	
	[EditInlineNew(typeof(ActionInterface<CombatContextInterface>))]
	public Object Action = null;
}
