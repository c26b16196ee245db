/*
 * Fans start, update and interrupt calls out to every child process and routes each child's
 * completion back through OnProcessFinished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DortaRa;

/// <summary>
/// Allows more than one process to run on a state at the same time and waits until all
/// processes have finished before finishing itself
/// </summary>
public class StateProcess_MultipleProcesses : StateProcess
{
	private class SubProcess
	{
		public StateProcess Process;
		public bool Finished  = false;
	}
	
	private List<SubProcess> m_Processes = new List<SubProcess>();
	private Action<StateProcess> m_ProcessFinished;
	
	public void AddProcess(StateProcess process, bool waitForFinish)
	{
		// A child added with waitForFinish false starts out marked finished, so it never holds
		// back completion.
		m_Processes.Add(
			new SubProcess()
			{
				Process = process,
				Finished = !waitForFinish
			}
		);
	}
	
	public void StartProcess(StateEvent evt, Action<StateProcess> OnFinished)
	{
		m_Processes.ForEach(sp => sp.Process.StartProcess(evt, OnProcessFinished));
		m_ProcessFinished = OnFinished;
	}
	
	public void OnProcessFinished(StateProcess process)
	{
		SubProcess subProcess = m_Processes.Find(sp => sp.Process == process);
		subProcess.Finished = true;
		// All is true for an empty list, but this check only runs once some child has reported
		// finishing.
		if(m_Processes.All(sp => sp.Finished))
		{
			if(m_ProcessFinished != null)
			{
				Action<StateProcess> onFinished = m_ProcessFinished;
				// The callback is cleared before it is invoked, so a repeated child callback
				// cannot report completion twice.
				m_ProcessFinished = null;
				onFinished(this);
			}
		}
	}
	
	public void UpdateProcess(float deltaTime)
	{
		m_Processes.ForEach(sp => sp.Process.UpdateProcess(deltaTime));
	}
	
	public void InterruptProcess()
	{
		m_Processes.ForEach(sp => sp.Process.InterruptProcess());
	}
}
