/*
 * Does nothing; StartProcess never calls OnFinished, so this process never triggers a Finished
 * event.
 */
using System;
using UnityEngine;
using DortaRa;

/// <summary>
///     State process that does nothing.
/// </summary>
public class StateProcess_None : StateProcess
{
	#region StateProcess implementation
	
	public void StartProcess(StateEvent evt, Action<StateProcess> OnFinished)
	{
	}
	
	public void UpdateProcess(float deltaTime)
	{
	}
	
	public void InterruptProcess()
	{
	}
	
	#endregion
}
