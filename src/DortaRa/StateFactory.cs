/*
 * Returns the parameters object itself when it is already a State; any other input throws.
 */
using System;

namespace DortaRa
{
	public class StateFactory
	{
		public State ConstructState(StateConstructionInterface parameters)
		{
			State state = parameters as State;
			if(state != null) 
			{
				return state;
			}
			
			throw new Exception("Don't know how to construct a state using " + parameters);
		}
	}
}
