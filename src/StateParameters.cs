/*
 * Editor-authored state asset that serves as both the State and its own construction parameters,
 * so StateFactory returns it unchanged. It supplies its process parameters, picks the next state
 * from its transitions and schedules its actions for a given context and event.
 */
using System;
using UnityEngine;
using DortaRa;

public class StateParameters : ScriptableObject, State, StateConstructionInterface
{
	[EditInlineNew(typeof(StateProcessConstructionInterface))]
	public ScriptableObject Process = null;

	public StateTransitionParameters[] Transitions;
	public StateActionParameters[] Actions = new StateActionParameters[] {};
	
	public ScriptableObject GetProcess() { return Process; }

	
	public StateTransitionParameters[] GetTransitions() { return Transitions; }
	public StateActionParameters[] GetActions() { return Actions; }
	
	public StateConstructionInterface FindNextState(StateContext context, StateEvent evt)
	{
		StateTransitionParameters validParams = null;
		
		// The first valid transition wins, so array order sets priority; null is returned when
		// none match.
		foreach(StateTransitionParameters param in Transitions) {
			if(param.IsValid(context, evt))
			{
				validParams = param;
				break;
			}
		}
		
		if(validParams == null)
		{
			return null;
		}
	
		return validParams.TargetState as StateConstructionInterface;
	}
	
	#region StateConstructionInterface implementation
	
	public StateProcessConstructionInterface GetProcessConstructionInterface ()
	{
		return Process as StateProcessConstructionInterface;
	}
	
	public void ProcessStateActions(StateContext context, StateEvent evt)
	{
		// Actions need a game object context that has an ActionController; any other context skips
		// them without error.
		if(!(context is GameObjectContextInterface))
		{
			return;
		}
		GameObject go = (context as GameObjectContextInterface).GetGameObject;
		ActionController actionControl = go.GetComponent<ActionController>();
		if(actionControl == null)
		{
			return;
		}
		// Every matching action is scheduled, not only the first.
		foreach(StateActionParameters param in Actions)
		{
			if(param.IsValid(context, evt))
			{
				ActionInterface<GameObject> action = param.Action as ActionInterface<GameObject>;
				actionControl.ScheduleAction<GameObject>(0, action, go);					
			}
		}
	}
	
	#endregion
}
