/*
 * Pairs an event with an optional condition and an action. IsValid is true when the event matches
 * and the condition, if one is set, also passes.
 */
using System;
using UnityEngine;
using DortaRa;

[Serializable]
public class StateActionParameters
{
	[ObjectAsType("Parameters/StateEvents")]
	public StateEventParameters Event;
	[EditInlineNew(typeof(StateTransitionCondition))]
	public ScriptableObject     Condition;
	[EditInlineNew(typeof(ActionInterface<GameObject>))]
	public UnityEngine.Object   Action;
	

	public bool IsValid(StateContext context, StateEvent evt)
	{
		return Event.Matches(evt) && 
			   (Condition == null || (Condition as StateTransitionCondition).IsValid(context, evt));			
	}
}
