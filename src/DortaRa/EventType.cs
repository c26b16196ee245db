using System;

namespace DortaRa
{
	/// <summary>
	/// 		The kinds of event a state machine handles. Custom events are matched by the event
	/// 		asset itself; the others are matched by type alone.
	/// </summary>
	public enum EventType
	{
		// A named event defined in data (a StateEventParameters asset)
		Custom,
		// Sent by StateMachine.Update every frame
		Update,
		// Sent when the current state's process reports that it has finished
		Finished
	}
}
