/*
 * Turns a list of scheduled actions into a state process that runs them on a game object.
 * Construct needs a game-object context and throws if the context is not one. StartProcess
 * schedules each action on the object's ActionController, using the action's time and condition
 * and the object as its target. UpdateProcess does nothing. InterruptProcess finishes all actions
 * on that controller.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class StateProcess_GameActionsParameters
	: ScriptableObject, DortaRa.StateProcessConstructionInterface
{
	/// <summary>
	/// The empty default means Construct passes an empty sequence rather than null when no actions
	/// are set.
	/// </summary>
	public ScheduledGameObjectAction[] Actions = new ScheduledGameObjectAction[0];
	
	public DortaRa.StateProcess Construct (DortaRa.StateContext context)
	{
		GameObjectContextInterface goContext = context as GameObjectContextInterface;
		if (goContext == null)
		{
			throw new System.Exception("Game object actions only works with game object.");
		}
		
		return new StateProcess_GameActions (goContext, Actions);
	}
}

public class StateProcess_GameActions : DortaRa.StateProcess
{
	private System.Collections.Generic.IEnumerable<ScheduledGameObjectAction> m_Actions;
	private GameObjectContextInterface m_GameObjectContext;
	
	public StateProcess_GameActions (GameObjectContextInterface goContext, System.Collections.Generic.IEnumerable<ScheduledGameObjectAction> actions)
	{
		m_GameObjectContext = goContext;
		m_Actions = actions;
	}
	
	public void StartProcess(DortaRa.StateEvent evt, System.Action<DortaRa.StateProcess> OnFinished)
	{
		foreach (ScheduledGameObjectAction action in m_Actions) {
			// The game object and controller are looked up again for each action rather than once
			// before the loop.
			UnityEngine.GameObject gameObject = m_GameObjectContext.GetGameObject;
			ActionController actionController = gameObject.GetComponent<ActionController> ();
			actionController.ScheduleAction<UnityEngine.GameObject>(action.Time,
				action.GameObjectAction, gameObject,
				action.GameObjectCondition);
		}
	}
	
	public void UpdateProcess (float deltaTime)
	{
	}
	
	public void InterruptProcess ()
	{
		UnityEngine.GameObject gameObject = m_GameObjectContext.GetGameObject;
		ActionController actionController = gameObject.GetComponent<ActionController> ();
		// This passes true and finishes every action on the controller; nothing here tracks which
		// actions this process scheduled.
		actionController.FinishAllActions (true);
	}
}
