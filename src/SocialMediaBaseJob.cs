/// <summary>
/// A job sets IsDone once through OnSuccess or OnFailure; the queue polls it each tick.
/// </summary>
public abstract class SocialMediaBaseJob
{

	/// <summary>
	/// Some jobs will perform a group of tasks that are cleaner if batched together; e.g. logging in with additional permissions,
	/// if one of these break for some reason, the entire thing breaks down. So instead of dealing with failure of multiple tasks, just mark the job
	/// as being critical, and the job queue can take care of it 
	/// (e.g. if one job from X fails, all just-before and just-after filler jobs will be discarded, but it won't break global flow too much)
	/// </summary>
	public virtual bool IsCritical
	{ get { return false; } }
	
	/// <summary>
	/// Some tasks require the player to be in a state where its possible to post to timeline/news feed, so
	/// we tag those as being publishing jobs. This could be extremely useful to act on when the app is just about
	/// to close, for example
	/// </summary>
	public virtual bool IsPublishing
	{ get { return false; } }
	
	public bool IsDone
	{ get; private set; }
	public bool WasSuccessful
	{ get; private set; }
	
	/// <summary>
	/// Both flags are set together so the queue never sees IsDone without the final result.
	/// </summary>
	protected void OnSuccess ()
	{
		IsDone = true;
		WasSuccessful = true;
	}
	
	protected void OnFailure ()
	{
		IsDone = true;
		WasSuccessful = false;
	}
}
