using DortaRa;
using UnityEngine;

/// <summary>
///     This transition condition applies the conditions passed as an input. It effectively allows
///     you to use a logical AND operator.
/// </summary>
public class StateTransitionCondition_Both : ScriptableObject, StateTransitionCondition
{
	[EditInlineNew(typeof(StateTransitionCondition))]
	[SerializeField]
	private ScriptableObject condition1;
	[EditInlineNew(typeof(StateTransitionCondition))]
	[SerializeField]
	private ScriptableObject condition2;

	public StateTransitionCondition Condition1
	{
		get { return condition1 as StateTransitionCondition; }
	}
	
	public StateTransitionCondition Condition2
	{
		get { return condition2 as StateTransitionCondition; }
	}
	
	
	
	#region StateTransitionCondition implementation
	
	public bool IsValid(StateContext context, StateEvent evt)
	{
		// Both conditions must be assigned; a null or wrongly typed one throws. Short-circuits, so
		// Condition2 is skipped when Condition1 fails.
		return Condition1.IsValid(context, evt) && Condition2.IsValid(context, evt);
	}
	
	#endregion
}
