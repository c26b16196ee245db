/*
 * Reports the app install to Facebook once through FB.PublishInstall, succeeding when the callback
 * carries no error.
 */
using System;

public class FacebookPublishInstallJob : SocialMediaBaseJob, IDisposable, ISocialMediaJob
{
	bool HasStarted;
	
	#region IDisposable implementation

	public void Dispose()
	{

	}

	#endregion
	
	#region ISocialMediaJob implementation
	bool ISocialMediaJob.IsDone
	{
		get
		{
			return IsDone;
		}
	}
	
	bool ISocialMediaJob.WasSuccessful
	{
		get
		{
			return WasSuccessful;
		}
	}
	

	public void Update()
	{
		if (HasStarted == false)
		{
			Start();
		}
	}
	
	#endregion
	
	#region Private methods
	/// <summary>
	/// Unlike the other jobs, this one does not check for a logged-in user before calling the SDK.
	/// </summary>
	private void Start()
	{
		HasStarted = true;
		
		NTExtensions.LogTime(string.Format("NT: Facebook publishing install"));
		FB.PublishInstall(OnPublishCompleted);
	}

	/// <summary>
	/// Any non-empty error fails the job; on success the response text is only logged.
	/// </summary>
	private void OnPublishCompleted(FBResult result)
	{
		if (string.IsNullOrEmpty(result.Error) == false)
		{
			NTExtensions.LogErrorTime(string.Format("NT: Failed to publish install, reason: {0}", result.Error));
			OnFailure();
			return;
		}
		NTExtensions.LogTime(string.Format("NT: Successfully published install, text is: {0}", result.Text));
		
		OnSuccess();
	}
	
	#endregion
}
