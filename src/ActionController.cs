/*
 * Runs timed actions as coroutines. Each scheduled action waits out its delay, checks its optional
 * condition at that moment, and then has its enumerator stepped by RunAction, which forwards
 * ordinary yields to Unity. Two yield types are intercepted: WaitForFinish parks the action until
 * FinishAllActions finishes it, and WaitForFinishOr parks it on another instruction while still
 * allowing an early finish. Running actions are tracked in m_RunningActions, so FinishAllActions
 * can flag them, advance them one step and call their Finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class ScheduledActionHelper
{
	/// <summary>
	/// The cast turns ScheduledAction items into their base type, so the call resolves to the
	/// ScheduledGameObjectAction overload rather than back into this one.
	/// </summary>
	public static void ScheduleGameObjectActions( this ActionController actionController, IEnumerable<ScheduledAction> actions, GameObject gameObject )
	{
		actionController.ScheduleGameObjectActions( actions.Cast<ScheduledGameObjectAction>(), gameObject );
	}
}

[Serializable]
public class ScheduledAction : ScheduledGameObjectAction
{
}

[Serializable]
public class ActionContainer
{
	public List<ScheduledAction> Actions = new List<ScheduledAction>();
}

public class WaitForFinish : YieldInstruction
{
	public bool WasInterrupted = false;
}

public class WaitForFinishOr : WaitForFinish
{
	public YieldInstruction OtherWaitInstruction = null;
	public bool OtherFinished = false;

	public WaitForFinishOr( YieldInstruction other )
	{
		OtherWaitInstruction = other;
	}
}

public class ActionController : MonoBehaviour
{
	public void ScheduleCombatActions( IEnumerable<ScheduledCombatAction> actions, CombatContextInterface context)
	{
		if( actions != null )
		{
			foreach( var action in actions)
			{
				// The 'as' casts give null for mismatched types. ScheduleAction ignores a null
				// action, and a null condition means no check is made.
				ScheduleAction(action.Time, action.Action as ActionInterface<CombatContextInterface>, context, action.Condition as ConditionInterface<CombatContextInterface>);
			}
		}
	}

	public void ScheduleAction<T>( float time, ActionInterface<T> action, T context, ConditionInterface<T> condition = null)
	{
		if( action == null )
			return;
		
		StartCoroutine(RunAction(time, action, context, condition));
	}

	/// <summary>
	/// Each running action is finished with the given flag before the coroutines that step them are
	/// stopped. The list is then cleared so no action is finished twice.
	/// </summary>
	public void FinishAllActions( bool interrupted )
	{
		m_RunningActions.ForEach( runningAction => { runningAction.Finish(interrupted); } );
		m_RunningActions.Clear();
		StopAllCoroutines();
	}

	IEnumerator RunAction<T>( float time, ActionInterface<T> action, T context, ConditionInterface<T> condition = null )
	{
		if( time > 0 )
			yield return new WaitForSeconds(time);
		
		if( condition != null && !condition.IsValid(context) )
			yield break;

		RunningAction<T> runningAction = new RunningAction<T>();
		runningAction.Action = action;
		runningAction.Context = context;
		m_RunningActions.Add(runningAction);

		IEnumerator actionRoutine = action.Run(context);
		runningAction.CurrentEnumerator = actionRoutine;
		// The action's enumerator is advanced by hand rather than started with StartCoroutine, so
		// that its yields can be inspected.
		while(actionRoutine.MoveNext())
		{
			// Check if it's a special yield instruction.
			if(actionRoutine.Current is WaitForFinishOr)
			{
				// We'll get interrupted by our action, let's wait for our other instruction.
				var waitOther = (actionRoutine.Current as WaitForFinishOr);
				runningAction.WaitInstruction = waitOther;
				yield return waitOther.OtherWaitInstruction;
				waitOther.OtherFinished = true;
			}
			else if(actionRoutine.Current is WaitForFinish)
			{
				var waitInstruction = (actionRoutine.Current as WaitForFinish);
				// From this point the action resumes only through RunningAction.Finish, which
				// advances the enumerator after setting WasInterrupted.
				runningAction.WaitInstruction = waitInstruction;
				// We'll get interrupted somehow, let's wait almost forever.
				while(true)
					yield return new WaitForSeconds(Mathf.Infinity);
			}
			else
				yield return actionRoutine.Current;
		}

		// On normal completion the action is finished with interrupted set to false and dropped
		// from tracking.
		runningAction.Finish(false);
		m_RunningActions.Remove(runningAction);
	}

	private interface RunningActionInterface
	{
		void Run();
		void Finish(bool interrupted);
	}

	private class RunningAction<T> : RunningActionInterface
	{
		public ActionInterface<T> Action;

		public T Context;

		public IEnumerator CurrentEnumerator;
		public WaitForFinish WaitInstruction;
		
		public void Run()
		{
			Action.Run(Context);
		}

		/// <summary>
		/// If the action is parked on a WaitForFinish, this sets WasInterrupted and advances the
		/// action one step, so the code after its yield can read the flag. It then calls the
		/// action's own Finish.
		/// </summary>
		public void Finish(bool interrupted)
		{
			if( CurrentEnumerator != null && WaitInstruction != null )
			{
				WaitInstruction.WasInterrupted = interrupted;
				CurrentEnumerator.MoveNext();
			}

			Action.Finish(Context, interrupted );
		}
	}

	private List<RunningActionInterface> m_RunningActions = new List<RunningActionInterface>();
}
