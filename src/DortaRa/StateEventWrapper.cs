using System;

namespace DortaRa
{
	/// <summary>
	/// 		This is a wrapper around a state event. Use this if you want to 
	/// 		pass an event type in code and not define everything in NT data.
	/// </summary>
	public struct StateEventWrapper : StateEvent
	{
		#region StateEvent implementation 
		
		public EventType Type { get; set; }
		
		#endregion
	}
}	
