using System;

namespace DortaRa
{
	/// <summary>
	/// 		An extra test on a transition or a state action, on top of its event matching.
	/// </summary>
	public interface StateTransitionCondition
	{
		bool IsValid(StateContext context, StateEvent evt);
	}
}
