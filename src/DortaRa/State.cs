using System;

namespace DortaRa
{
	/// <summary>
	/// 		A state of a state machine: the process it runs, the actions it runs on events and
	/// 		the state an event moves it to.
	/// </summary>
	public interface State
	{
		/// <summary>
		/// 		The data for the process that runs while in this state.
		/// </summary>
		StateProcessConstructionInterface GetProcessConstructionInterface();
		
		/// <summary>
		/// 		Runs the actions that match the event.
		/// </summary>
		void ProcessStateActions(StateContext context, StateEvent evt);
		
		/// <summary>
		/// 		The state the event moves to, or null to stay in this one.
		/// </summary>
		StateConstructionInterface FindNextState(StateContext context, StateEvent evt);
	}
}
