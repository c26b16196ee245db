// Part of a plain stand-in for PlayMaker (Hutong Games' visual-scripting plug-in), written for this build.
// There are no FSM graphs here: a PlayMakerFSM records the events it receives and, if states with
// transitions were given to it (by the host or a test), follows them; its variables are stored by name.
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

/// <summary>The FSM component. Its Fsm holds the name, variables, states and the events received.</summary>
public class PlayMakerFSM : MonoBehaviour
{
	static readonly List<PlayMakerFSM> fsmList = new List<PlayMakerFSM>();
	/// <summary>The live FSM components.</summary>
	public static List<PlayMakerFSM> FsmList { get { fsmList.RemoveAll(f => f == null); return fsmList; } }

	[SerializeField] Fsm fsm;

	public Fsm Fsm { get { if (fsm == null) fsm = new Fsm(); fsm.Owner = this; return fsm; } }
	public string FsmName { get { return Fsm.Name; } set { Fsm.Name = value; } }
	public string FsmDescription { get { return Fsm.Description; } set { Fsm.Description = value; } }
	public FsmVariables FsmVariables { get { return Fsm.Variables; } }
	public FsmState[] FsmStates { get { return Fsm.States; } }
	public FsmEvent[] FsmEvents { get { return Fsm.Events; } }
	public string ActiveStateName { get { return Fsm.ActiveStateName; } }

	void Awake() { if (!fsmList.Contains(this)) fsmList.Add(this); }
	void OnDestroy() { fsmList.Remove(this); }

	public void SendEvent(string eventName) { Fsm.Event(eventName); }
	public void ChangeState(string stateName) { Fsm.SetState(stateName); }
	public void SetState(string stateName) { Fsm.SetState(stateName); }
}

namespace HutongGames.PlayMaker
{
	/// <summary>An FSM: its states, the active one, the events received (ReceivedEvents, LastEvent) and its variables.</summary>
	[Serializable]
	public class Fsm
	{
		/// <summary>Stand-in bound on ReceivedEvents: the oldest entries are dropped beyond it.</summary>
		public const int MaxReceivedEvents = 1000;

		public string Name = "FSM";
		public string Description = "";
		public string StartState;
		public FsmVariables Variables = new FsmVariables();
		public FsmState[] States = new FsmState[0];
		public FsmEvent[] Events = new FsmEvent[0];
		/// <summary>Stand-in state: the names of the events received, oldest first.</summary>
		public List<string> ReceivedEvents = new List<string>();

		[NonSerialized] FsmState mActiveState;
		[NonSerialized] public MonoBehaviour Owner;

		public GameObject GameObject { get { return Owner != null ? Owner.gameObject : null; } }
		public string GameObjectName { get { return GameObject != null ? GameObject.name : ""; } }
		/// <summary>The active state: the start state (or the first state) until an event moves it.</summary>
		public FsmState ActiveState
		{
			get
			{
				if (mActiveState == null && States != null) mActiveState = GetState(StartState) ?? (States.Length > 0 ? States[0] : null);
				return mActiveState;
			}
		}
		public string ActiveStateName { get { return ActiveState != null ? ActiveState.Name : ""; } }
		public string LastEvent { get { return ReceivedEvents.Count > 0 ? ReceivedEvents[ReceivedEvents.Count - 1] : null; } }

		public FsmState GetState(string stateName)
		{
			if (string.IsNullOrEmpty(stateName)) return null;
			if (States != null) foreach (FsmState s in States) if (s != null && s.Name == stateName) return s;
			return null;
		}

		public void SetState(string stateName)
		{
			FsmState s = GetState(stateName);
			if (s != null) mActiveState = s;
		}

		/// <summary>Records the event; if the active state has a transition on it, goes to that state.</summary>
		public void Event(string fsmEventName)
		{
			if (string.IsNullOrEmpty(fsmEventName)) return;
			ReceivedEvents.Add(fsmEventName);
			if (ReceivedEvents.Count > MaxReceivedEvents) ReceivedEvents.RemoveAt(0);
			FsmState active = ActiveState;
			if (active == null || active.Transitions == null) return;
			foreach (FsmTransition t in active.Transitions)
				if (t != null && t.EventName == fsmEventName) { SetState(t.ToState); return; }
		}
		public void Event(FsmEvent fsmEvent) { if (fsmEvent != null) Event(fsmEvent.Name); }

		/// <summary>Sends the event to the FSMs on the object with that name (every FSM on it when the name is empty).</summary>
		public void SendEventToFsmOnGameObject(GameObject gameObject, string fsmName, string fsmEvent)
		{
			if (gameObject == null) return;
			foreach (PlayMakerFSM f in gameObject.GetComponents<PlayMakerFSM>())
				if (string.IsNullOrEmpty(fsmName) || f.FsmName == fsmName) f.Fsm.Event(fsmEvent);
		}
	}

	[Serializable]
	public class FsmState
	{
		public string Name = "State";
		public FsmTransition[] Transitions = new FsmTransition[0];
		public FsmState() { }
		public FsmState(string name, params FsmTransition[] transitions) { Name = name; Transitions = transitions ?? new FsmTransition[0]; }
	}

	[Serializable]
	public class FsmTransition
	{
		public string EventName;
		public string ToState;
		public FsmTransition() { }
		public FsmTransition(string eventName, string toState) { EventName = eventName; ToState = toState; }
		public FsmEvent FsmEvent { get { return FsmEvent.GetFsmEvent(EventName); } }
	}

	[Serializable]
	public class FsmEvent
	{
		static readonly Dictionary<string, FsmEvent> mEvents = new Dictionary<string, FsmEvent>();

		public string Name;
		public bool IsGlobal;
		public FsmEvent() { }
		public FsmEvent(string name) { Name = name; }

		public static FsmEvent GetFsmEvent(string eventName)
		{
			if (eventName == null) return null;
			if (!mEvents.TryGetValue(eventName, out FsmEvent e)) mEvents[eventName] = e = new FsmEvent(eventName);
			return e;
		}
		public static bool IsEventGlobal(string eventName) { return mEvents.TryGetValue(eventName ?? "", out FsmEvent e) && e.IsGlobal; }
		public override string ToString() { return Name; }
	}

	/// <summary>The FSM's variables by name. GetFsm* finds the variable, or adds one with that name.</summary>
	[Serializable]
	public class FsmVariables
	{
		public List<NamedVariable> All = new List<NamedVariable>();

		T Find<T>(string name) where T : NamedVariable, new()
		{
			foreach (NamedVariable v in All) if (v is T t && v.Name == name) return t;
			T created = new T { Name = name };
			All.Add(created);
			return created;
		}
		public NamedVariable GetVariable(string name)
		{
			foreach (NamedVariable v in All) if (v.Name == name) return v;
			return null;
		}
		public FsmString GetFsmString(string name) { return Find<FsmString>(name); }
		public FsmInt GetFsmInt(string name) { return Find<FsmInt>(name); }
		public FsmFloat GetFsmFloat(string name) { return Find<FsmFloat>(name); }
		public FsmBool GetFsmBool(string name) { return Find<FsmBool>(name); }
		public FsmGameObject GetFsmGameObject(string name) { return Find<FsmGameObject>(name); }
		public FsmObject GetFsmObject(string name) { return Find<FsmObject>(name); }
		public FsmVector3 GetFsmVector3(string name) { return Find<FsmVector3>(name); }
	}

	[Serializable]
	public abstract class NamedVariable
	{
		public string Name = "";
		public abstract object RawValue { get; set; }
		public override string ToString() { return Convert.ToString(RawValue); }
	}

	[Serializable]
	public abstract class FsmVar<T> : NamedVariable
	{
		public T Value;
		public override object RawValue { get { return Value; } set { Value = (T)value; } }
	}

	[Serializable] public class FsmString : FsmVar<string> { public static implicit operator FsmString(string value) { return new FsmString { Value = value }; } }
	[Serializable] public class FsmInt : FsmVar<int> { public static implicit operator FsmInt(int value) { return new FsmInt { Value = value }; } }
	[Serializable] public class FsmFloat : FsmVar<float> { public static implicit operator FsmFloat(float value) { return new FsmFloat { Value = value }; } }
	[Serializable] public class FsmBool : FsmVar<bool> { public static implicit operator FsmBool(bool value) { return new FsmBool { Value = value }; } }
	[Serializable] public class FsmGameObject : FsmVar<GameObject> { public static implicit operator FsmGameObject(GameObject value) { return new FsmGameObject { Value = value }; } }
	[Serializable] public class FsmObject : FsmVar<UnityEngine.Object> { }
	[Serializable] public class FsmVector3 : FsmVar<Vector3> { public static implicit operator FsmVector3(Vector3 value) { return new FsmVector3 { Value = value }; } }
}
