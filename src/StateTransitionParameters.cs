/*
 * Describes a transition to a target state that applies when its event matches and its optional
 * condition passes; StateParameters.FindNextState takes the first valid one.
 */
using System;
using UnityEngine;
using DortaRa;

[Serializable]
public class StateTransitionParameters
{
	[ObjectAsType("Parameters/StateEvents")]
	public StateEventParameters Event;
	[EditInlineNew(typeof(StateConstructionInterface))]
	public ScriptableObject     TargetState;
	[EditInlineNew(typeof(StateTransitionCondition))]
	public ScriptableObject     Condition;
	
	public bool IsValid(StateContext context, StateEvent evt)
	{
		return Event.Matches(evt) && 
			   (Condition == null || (Condition as StateTransitionCondition).IsValid(context, evt));
	}
}
