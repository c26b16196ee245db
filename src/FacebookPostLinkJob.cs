using System;
using Facebook;

public class FacebookPostLinkJob : SocialMediaBaseJob, IDisposable, ISocialMediaJob
{
	private string Message;
	private string Link;
	
	private string LinkTitle;
	private string LinkCaption;
	
	public FacebookPostLinkJob(string message, string link, string caption, string title)
	{
		Message = message;
		Link = link;
		
		LinkTitle = title;
		LinkCaption = caption;
	}
	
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
	

	bool HasShownDialog;
	
	public void Update()
	{
		if (HasShownDialog == false)
		{
			ShowDialog();
		}
	}
	#endregion
	
	#region Private methods
	
	private void ShowDialog()
	{
		// Set first so the dialog is shown at most once, even if login fails.
		HasShownDialog = true;
		
		NTExtensions.LogTime(string.Format("NT: Attemping feed message with: {0}", Message));
		
		if (FB.IsLoggedIn == false)
		{
			NTExtensions.LogWarningTime("NT: Couldn't send feed message as we were not logged in");
			OnFailure();
			return;
		}
				
		string LinkToUse = Link;
		
		FB.Feed(string.Empty, LinkToUse, LinkTitle, LinkCaption, Message, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, null, OnFeedFinished);
	}
	
	private void OnFeedFinished(FBResult result)
	{
		if (string.IsNullOrEmpty(result.Error) == false)
		{
			NTExtensions.LogWarningTime(string.Format("NT: Failed to send feed message, reason: {0}", result.Error));
			OnFailure();
			return;
		}
		
		// Login is checked again because the user can log out while the dialog is open.
		if (FB.IsLoggedIn == false)
		{
			NTExtensions.LogWarningTime("NT: Couldn't finish sending feed message as user got logged out during request");
			OnFailure();
			return;
		}
		
		NTExtensions.LogTime("NT: Successfully finished feed message operation");
		OnSuccess();
	}
	#endregion
}
