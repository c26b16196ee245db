/*
 * Holds Inspector-edited settings for a set of child state processes and builds a
 * StateProcess_MultipleProcesses from them. Children are added one per entry, in Processes order,
 * each with its WaitForFinish flag.
 */
using System;
using UnityEngine;
using DortaRa;
using NTParameterSystems;

/**
 * Used for instantiating multiple children processes from the Inspector. Helpful for
 * implementing multiple parallel processes in states.
 */
[Serializable]
public class SubProcessParameters
{
	public bool WaitForFinish = false;
	
	[EditInlineNew (typeof(StateProcessConstructionInterface))]
	public ScriptableObject Process;
}


public class StateProcess_MultipleProcessesParameters : ScriptableObject, StateProcessConstructionInterface
{
	
	public SubProcessParameters[] Processes;
	
	public StateProcess_MultipleProcessesParameters ()
	{
	}
	
	#region StateProcessConstructionInterface implementation
	/// <summary>
	/// Throws every time, because this kind can only be built through the factory overload below.
	/// </summary>
	public StateProcess Construct (StateContext context)
	{
		throw new Exception ("Require a StateProcessFactory to construct a StateProcess_MultipleProcessesParameters");
	}
	
	public StateProcess Construct (StateProcessFactory processFactory)
	{
		StateProcess_MultipleProcesses multipleProcess = new StateProcess_MultipleProcesses ();
		foreach (SubProcessParameters subProcess in Processes)
		{
			// Each entry's Process asset is handed to the factory, which builds the actual child
			// process.
			multipleProcess.AddProcess (processFactory.ConstructStateProcess (subProcess.Process as StateProcessConstructionInterface), subProcess.WaitForFinish);
		}
		return multipleProcess;
	}
	#endregion
}
