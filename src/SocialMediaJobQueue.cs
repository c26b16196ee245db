using System;
using System.Collections.Generic;
using System.Linq;

public class SocialMediaJobQueue
{
	public delegate void JobCompleteHandler (ISocialMediaJob job, bool success, string error);
	
	public
	ISocialMediaJob CurrentJob
	{ get; private set; }
	
	private JobCompleteHandler CurrentOnCompletedEvent;
	
	private Queue<ISocialMediaJob> PendingJobs = new Queue<ISocialMediaJob> ();

	public SocialMediaJobQueue ()
	{

	}
	
	/// <summary>
	/// Runs one job at a time; a new one is dequeued only after the current one finishes.
	/// </summary>
	public void Update ()
	{
		if (CurrentJob == null)
		{
			if (PendingJobs.Count == 0)
			{
				return;
			}
			CurrentJob = PendingJobs.Dequeue ();
		}
		
		try
		{
			CurrentJob.Update ();
		}
		catch (Exception e)
		{
			NTExtensions.LogException(e);
			// A job that throws is completed straight away, with WasSuccessful as it last stood.
			OnCompletedCurrentJob();
			return;
		}
		
		if (CurrentJob.IsDone)
		{
			OnCompletedCurrentJob ();
		}
	}

	public void StartJobs (IEnumerable<ISocialMediaJob> jobs, Action<bool, string> onCompleted)
	{
		StartJobs (jobs, (job, success, error) => {
			if (onCompleted != null)
			{
				onCompleted (success, error);
			}
		});
	}
	
	public void StartJobs (IEnumerable<ISocialMediaJob> jobs, JobCompleteHandler onCompleted)
	{
		// A critical job discards everything pending, so it starts from an empty queue.
		if (jobs.Any(x => x.IsCritical))
		{
			ClearPendingJobs ();
		}
		
		foreach (ISocialMediaJob job in jobs)
		{
			PendingJobs.Enqueue (job);
		}
		// One handler per queue: later calls replace it, and it fires once per finished job.
		CurrentOnCompletedEvent = onCompleted;
	}

	private void OnCompletedCurrentJob ()
	{
		if (!CurrentJob.WasSuccessful && CurrentJob.IsCritical)
		{
			// Cleared before the handler runs, so jobs it enqueues are kept, e.g. 2 left behind a
			// failed login are dropped.
			ClearPendingJobs ();
		}
		
		if (CurrentOnCompletedEvent != null)
		{
			CurrentOnCompletedEvent (CurrentJob, CurrentJob.WasSuccessful, string.Empty);
		}
		
		CurrentJob.Dispose ();
		CurrentJob = null;
	}
	
	private void ClearPendingJobs ()
	{
		foreach (ISocialMediaJob job in PendingJobs)
		{
			job.Dispose ();
		}
		PendingJobs.Clear ();
	}
}
