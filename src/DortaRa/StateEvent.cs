using System;

namespace DortaRa
{
	/// <summary>
	/// 		An event fed to a state machine; transitions and actions are matched against it.
	/// </summary>
	public interface StateEvent
	{
		EventType Type { get; }
	}
}
