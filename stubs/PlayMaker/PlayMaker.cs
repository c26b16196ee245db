// Part of a plain stand-in for PlayMaker (Hutong Games' visual-scripting plug-in), written for this build.
// There are no FSM graphs here: a PlayMakerFSM records the events it receives and, if states with
// transitions were given to it (by the host or a test), follows them.
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

/// <summary>The FSM component. Its Fsm holds the name, states and the events received.</summary>
public class PlayMakerFSM : MonoBehaviour
{
	static readonly List<PlayMakerFSM> fsmList = new List<PlayMakerFSM>();
	/// <summary>The live FSM components.</summary>
	public static List<PlayMakerFSM> FsmList { get { fsmList.RemoveAll(f => f == null); return fsmList; } }

	[SerializeField] Fsm fsm;

	public Fsm Fsm { get { if (fsm == null) fsm = new Fsm(); return fsm; } }
	public string FsmName { get { return Fsm.Name; } set { Fsm.Name = value; } }

	void Awake() { if (!fsmList.Contains(this)) fsmList.Add(this); }
	void OnDestroy() { fsmList.Remove(this); }

	public void SendEvent(string eventName) { Fsm.Event(eventName); }
}

namespace HutongGames.PlayMaker
{
	/// <summary>An FSM: its states, the active one, and the events received (ReceivedEvents, LastEvent).</summary>
	[Serializable]
	public class Fsm
	{
		/// <summary>Stand-in bound on ReceivedEvents: the oldest entries are dropped beyond it.</summary>
		public const int MaxReceivedEvents = 1000;

		public string Name = "FSM";
		public string StartState;
		public FsmState[] States = new FsmState[0];
		/// <summary>Stand-in state: the names of the events received, oldest first.</summary>
		public List<string> ReceivedEvents = new List<string>();

		[NonSerialized] FsmState mActiveState;

		/// <summary>The active state: the start state (or the first state) until an event moves it.</summary>
		public FsmState ActiveState
		{
			get
			{
				if (mActiveState == null && States != null) mActiveState = GetState(StartState) ?? (States.Length > 0 ? States[0] : null);
				return mActiveState;
			}
		}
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
	}

	[Serializable]
	public class FsmTransition
	{
		public string EventName;
		public string ToState;
	}
}
