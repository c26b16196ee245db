/*
 * Defines serializable entries that pair a delay with a condition and an action stored as Unity
 * objects. A runner component schedules its configured entries against its own GameObject when it
 * starts. The typed properties cast with 'as', so an assigned object that lacks the interface
 * yields null. A null action is then skipped, and a null condition is treated as always valid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ScheduledGameObjectAction
{
	public float Time = 0.0f;
	
	[SerializeField][EditInlineNew(typeof(ConditionInterface<GameObject>))]
	private Object Condition = null;
	
	[SerializeField][EditInlineNew(typeof(ActionInterface<GameObject>))]
	private Object Action = null;
	
	public ConditionInterface<GameObject> GameObjectCondition
	{
		get
		{
			return Condition as ConditionInterface<GameObject>;
		}
	}
		
	public ActionInterface<GameObject> GameObjectAction
	{
		get
		{
			return Action as ActionInterface<GameObject>;
		}
	}
}

public static class ScheduledGameObjectActionHelper
{
	public static void ScheduleGameObjectActions( this ActionController actionController, IEnumerable<ScheduledGameObjectAction> actions, GameObject gameObject )
	{
		if(actions != null)
		{
			foreach( var action in actions)
			{
				actionController.ScheduleAction(action.Time, action.GameObjectAction, gameObject, action.GameObjectCondition );
			}
		}
	}
}

[AddComponentMenu("Action/GameObject Action Runner")]
public class GameObjectActionRunner : ActionController
{
	public ScheduledGameObjectAction[] Actions = null;
	
	void Start()
	{
		ScheduledGameObjectActionHelper.ScheduleGameObjectActions( this, Actions, gameObject );
	}
}
