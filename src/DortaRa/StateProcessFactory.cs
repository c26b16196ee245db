/*
 * Builds a StateProcess from construction parameters and the shared StateContext. Multiple-process
 * parameters receive the factory itself so they can build each child through it. Null parameters
 * throw.
 */
using System;
using UnityEngine;

namespace DortaRa
{
	public class StateProcessFactory
	{
		private StateContext m_Context;
		
		public StateProcessFactory(StateContext context)
		{
			m_Context = context;
		}
		
		public StateProcess ConstructStateProcess(StateProcessConstructionInterface parameters)
		{
			if(parameters == null)
			{
				throw new Exception("No process parameters set");
			}	
			
			StateProcess_MultipleProcessesParameters multipleProcesses = parameters as StateProcess_MultipleProcessesParameters;
			if(multipleProcesses != null)
			{
				return multipleProcesses.Construct(this);	
			}
			else
			{
				return parameters.Construct(m_Context);
			}
		}
	}
}
