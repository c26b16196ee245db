/*
 * Tests the DortaRa state machine: transitions on custom events, the return to a state when a
 * waited-for sub-process finishes, the refusal of a transition into the current state, and which
 * state's actions run for an event. States, events and processes are ScriptableObject parameter
 * assets built in code. LoggingProcessParameters implements StateProcessConstructionInterface, and
 * its Construct makes a LoggingProcess. Each LoggingProcess writes its starts and interrupts to
 * one list that the test shares, so the order of process calls across states can be asserted. Each
 * test first calls Host.Reset for a fresh world.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DortaRa;
using UnityEngine;
using Xunit;

public class StateMachineTests
{
	/// <summary>
	/// A context with no game object, for states whose processes and actions need none.
	/// </summary>
	class PlainContext : StateContext { }

	// A context that is an object with an ActionController, as EnemyControllerContext is.
	class ObjectContext : StateContext, GameObjectContextInterface
	{
		/// <summary>
		/// The actions test sets this to the enemy, whose child objects the actions show.
		/// </summary>
		public GameObject Go;
		public GameObject GetGameObject { get { return Go; } }
	}

	// Process data for the tests: logs "start X"/"interrupt X", and finishes on its first update if asked.
	public class LoggingProcessParameters : ScriptableObject, StateProcessConstructionInterface
	{
		public string Name;
		public bool FinishOnUpdate;
		/// <summary>
		/// Every process in a test gets the same list, so it records one order across all states.
		/// </summary>
		public List<string> Log;

		/// <summary>
		/// Each call makes a new process that points back at this asset, so its name, finish flag
		/// and log come from the asset.
		/// </summary>
		public StateProcess Construct(StateContext context) { return new LoggingProcess { P = this }; }
	}

	class LoggingProcess : StateProcess
	{
		public LoggingProcessParameters P;
		Action<StateProcess> m_Finished;
		/// <summary>
		/// The callback is kept because UpdateProcess needs it to report the finish later.
		/// </summary>
		public void StartProcess(StateEvent evt, Action<StateProcess> onFinished) { P.Log.Add("start " + P.Name); m_Finished = onFinished; }
		/// <summary>
		/// With FinishOnUpdate, the first update reports the process finished, and that is what
		/// ends state B in the first test.
		/// </summary>
		public void UpdateProcess(float deltaTime) { if (P.FinishOnUpdate) m_Finished(this); }
		public void InterruptProcess() { P.Log.Add("interrupt " + P.Name); }
	}

	static StateEventParameters NewEvent(DortaRa.EventType type)
	{
		StateEventParameters evt = ScriptableObject.CreateInstance<StateEventParameters>();
		// The event's type is a non-public instance field, so reflection sets it; if the field is
		// renamed, GetField returns null and SetValue throws.
		typeof(StateEventParameters).GetField("type", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(evt, type);
		return evt;
	}

	static StateParameters NewState(ScriptableObject process)
	{
		StateParameters state = ScriptableObject.CreateInstance<StateParameters>();
		state.Process = process;
		return state;
	}

	static LoggingProcessParameters Logging(string name, List<string> log, bool finishOnUpdate = false)
	{
		LoggingProcessParameters p = ScriptableObject.CreateInstance<LoggingProcessParameters>();
		p.Name = name; p.Log = log; p.FinishOnUpdate = finishOnUpdate;
		return p;
	}

	static StateMachine Machine(StateContext context, StateParameters initial)
	{
		// Start is called before the machine is returned, so the initial state's process has
		// already started ("start A") when a test sends its first event.
		StateMachine machine = new StateMachine(new StateFactory(), new StateProcessFactory(context), context, initial);
		machine.Start();
		return machine;
	}

	[Fact]
	public void CustomEventMovesToNextState_AndFinishedProcessMovesBack()
	{
		Host.Reset();
		List<string> log = new List<string>();
		StateEventParameters attack = NewEvent(DortaRa.EventType.Custom);

		// B waits for its logging sub-process (the other one is not waited for) and goes back to A when done.
		StateProcess_MultipleProcessesParameters both = ScriptableObject.CreateInstance<StateProcess_MultipleProcessesParameters>();
		// Only the logging sub-process has WaitForFinish, so its finish alone decides when B is
		// done.
		both.Processes = new[] {
			new SubProcessParameters { WaitForFinish = true, Process = Logging("B", log, finishOnUpdate: true) },
			new SubProcessParameters { WaitForFinish = false, Process = ScriptableObject.CreateInstance<StateProcess_NoneParameters>() },
		};
		StateParameters a = NewState(Logging("A", log));
		StateParameters b = NewState(both);
		a.Transitions = new[] { new StateTransitionParameters { Event = attack, TargetState = b } };
		b.Transitions = new[] { new StateTransitionParameters { Event = NewEvent(DortaRa.EventType.Finished), TargetState = a } };

		StateMachine machine = Machine(new PlainContext(), a);
		// Trace: attack interrupts A and starts B. B has no transition for attack, so
		// CanProcessEvent is false. Update(0.1) finishes B's logging sub-process, B is
		// interrupted, and the Finished transition starts A again.
		Assert.True(machine.ProcessEvent(attack));
		Assert.False(machine.CanProcessEvent(attack));
		machine.Update(0.1f);

		Assert.Equal(new[] { "start A", "interrupt A", "start B", "interrupt B", "start A" }, log);
		// Back in A, attack is accepted once more.
		Assert.True(machine.CanProcessEvent(attack));
	}

	[Fact]
	public void TransitionIntoTheCurrentStateIsRefused()
	{
		Host.Reset();
		List<string> log = new List<string>();
		StateEventParameters again = NewEvent(DortaRa.EventType.Custom);
		StateParameters a = NewState(Logging("A", log));
		a.Transitions = new[] { new StateTransitionParameters { Event = again, TargetState = a } };

		StateMachine machine = Machine(new PlainContext(), a);

		// ProcessEvent returns false, and A is neither interrupted nor started again, so the log
		// holds only its first start.
		Assert.False(machine.ProcessEvent(again));
		Assert.Equal(new[] { "start A" }, log);
	}

	[Fact]
	public void ActionsOfTheStateThatGetsTheEventRun_NotThoseOfTheNextState()
	{
		Host.Reset();
		GameObject enemy = new GameObject("Enemy");
		enemy.AddComponent<ActionController>();
		GameObject shown = new GameObject("Shown"), notShown = new GameObject("NotShown");
		shown.transform.parent = enemy.transform; notShown.transform.parent = enemy.transform;
		// Both children start inactive, so activeSelf shows which state's action ran.
		shown.SetActive(false); notShown.SetActive(false);

		StateEventParameters hit = NewEvent(DortaRa.EventType.Custom);
		ActivateChildGameObject showIt = ScriptableObject.CreateInstance<ActivateChildGameObject>();
		showIt.ChildName = "Shown";
		ActivateChildGameObject showOther = ScriptableObject.CreateInstance<ActivateChildGameObject>();
		showOther.ChildName = "NotShown";
		StateParameters a = NewState(ScriptableObject.CreateInstance<StateProcess_NoneParameters>());
		StateParameters b = NewState(ScriptableObject.CreateInstance<StateProcess_NoneParameters>());
		a.Actions = new[] { new StateActionParameters { Event = hit, Action = showIt } };
		b.Actions = new[] { new StateActionParameters { Event = hit, Action = showOther } };
		a.Transitions = new[] { new StateTransitionParameters { Event = hit, TargetState = b } };
		// B gets an empty array rather than none, so it has no transitions to take.
		b.Transitions = new StateTransitionParameters[0];

		StateMachine machine = Machine(new ObjectContext { Go = enemy }, a);

		// The hit runs A's action and moves to B. B's action for the same event does not run on
		// entry, so only "Shown" is active.
		Assert.True(machine.ProcessEvent(hit));
		Assert.True(shown.activeSelf);
		Assert.False(notShown.activeSelf);
	}
}
