using System;

namespace DortaRa
{
	/// <summary>
	/// 		Whatever a state machine runs for (e.g. an enemy). It is handed to processes,
	/// 		transition conditions and actions, which cast it to the interface they need.
	/// </summary>
	public interface StateContext
	{
	}
}
