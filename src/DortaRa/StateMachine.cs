/*
 * Drives one current State and its StateProcess from events. Start builds the initial state.
 * ProcessEvent runs the current state's actions, asks it for a next state and switches through
 * ChangeState, which interrupts the old process and starts the new one. A process that finishes
 * raises a Finished event through the same path. Start or SetNoneState must run before
 * ProcessEvent, CanProcessEvent or Update, because those read the current state without a null
 * check.
 */
using System;
using UnityEngine;

namespace DortaRa
{
	public class StateMachine
	{
		private StateFactory   m_StateFactory;
		private StateProcessFactory m_ProcessFactory;
		private StateContext   m_Context;
		private State m_CurrentState;
		private State m_NoneState;
		
		private StateProcess m_CurrentProcess;
		
		private StateConstructionInterface m_InitialState;
		
		public StateMachine(StateFactory stateFactory, 
						    StateProcessFactory processFactory,
							StateContext context,
							StateConstructionInterface initialState)
		{
			m_StateFactory = stateFactory;
			m_ProcessFactory = processFactory;
			m_Context = context;
			m_InitialState = initialState;
			
			// The none state is built from fresh parameters with no transitions and a do-nothing
			// process, so FindNextState returns null for every event and the machine stays idle
			// while in it.
			StateParameters noneStateParameters = ScriptableObject.CreateInstance<StateParameters>();
			noneStateParameters.Transitions = new StateTransitionParameters[0];
			noneStateParameters.Process = ScriptableObject.CreateInstance<StateProcess_NoneParameters>();
			m_NoneState = m_StateFactory.ConstructState(noneStateParameters);
		}
		
		public void Start()
		{
			State initialState = m_StateFactory.ConstructState(m_InitialState);
			// We don't care if we changed state or not
			ChangeState(initialState, null);
		}
		
		private bool ChangingState = false;
		public bool ChangeState(State newState, StateEvent evt)
		{
			// States are compared by reference, and StateFactory returns the parameters asset
			// itself, so re-entering the same asset is refused with false, which also ends the
			// Update loop.
			if(m_CurrentState == newState)
			{
				NTExtensions.LogWarningTime("StateMachine: Already in state " + newState + " ignoring change request");
				return false;
			}
			
			// The flag only produces a warning; the change still goes ahead.
			if(ChangingState)
			{
				NTExtensions.LogWarningTime("StateMachine: Warning change state request to " + newState + " while already changing state");
			}
			
			ChangingState = true;
			
			if(m_CurrentState != newState)
			{
				m_CurrentState = newState;
				
				StateProcessConstructionInterface processConstructionInterface = newState.GetProcessConstructionInterface();
				StateProcess newStateProcess = m_ProcessFactory.ConstructStateProcess(processConstructionInterface);
				
				if(newStateProcess != m_CurrentProcess)
				{
					if(m_CurrentProcess != null)
					{
						m_CurrentProcess.InterruptProcess();
					}
					m_CurrentProcess = newStateProcess;
					m_CurrentProcess.StartProcess(evt, OnProcessFinished);
				}
			}
			
			ChangingState = false;
			
			return true;
		}
		
		public void SetNoneState()
		{
			// We don't actually destroy the old state, we just change to a none state and interrupt the current state process
			m_CurrentState = m_NoneState;
			
			if(m_CurrentProcess != null)
			{
				m_CurrentProcess.InterruptProcess();
			}
			m_CurrentProcess = null;
		}
		
		public bool ProcessEvent(StateEvent evt)
		{
			m_CurrentState.ProcessStateActions(m_Context, evt);
			StateConstructionInterface nextState = m_CurrentState.FindNextState(m_Context, evt);
			if(nextState != null)
			{
				State state = m_StateFactory.ConstructState(nextState);
				return ChangeState(state, evt);	
			}
			return false;
		}
		
		public bool CanProcessEvent(StateEvent evt)
		{
			StateConstructionInterface nextState = m_CurrentState.FindNextState(m_Context, evt);
			return !(nextState == null);			
		}
		
		public void Update(float deltaTime)
		{
			// Each pass sends a fresh Update event, and a taken transition returns true, so
			// chained transitions all resolve within one call before the current process is
			// ticked.
			StateEventWrapper evt;
			do {
				evt = new StateEventWrapper();
				evt.Type = EventType.Update;
			} while(ProcessEvent(evt));
			if(m_CurrentProcess != null)
			{
				m_CurrentProcess.UpdateProcess(deltaTime);
			}
		}
		
		private void OnProcessFinished(StateProcess process)
		{
			ProcessEvent(new StateEventWrapper() { Type = EventType.Finished });
		}
	}
}
