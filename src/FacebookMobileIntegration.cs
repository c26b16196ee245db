/*
 * Wraps the Facebook SDK behind IFacebookIntegration by turning each request into a short list of
 * jobs run on one of two SocialMediaJobQueue instances. The constructor starts SDK initialisation,
 * and the caller's callback fires when it completes, followed by a deep link lookup. Update must
 * be called regularly, since nothing else advances either queue. Login, permission and posting
 * requests use the immediate queue, while profile data, pictures and install publishing use the
 * background one.
 */
using System;
using System.Collections.Generic;
using Facebook;
using System.Collections;

public class FacebookMobileIntegration : IDisposable, IFacebookIntegration
{

	private
	SocialMediaJobQueue ImmediatePriorityQueue
	{ get; set; }
	private
	SocialMediaJobQueue BackgroundPriorityQueue
	{ get; set; }

	// Normal members
	System.Action IntegrationInitialised;

	public FacebookMobileIntegration (System.Action integrationInitialised)
	{
		ImmediatePriorityQueue = new SocialMediaJobQueue ();
		BackgroundPriorityQueue = new SocialMediaJobQueue ();

		// The same flag selects the app id and is passed inverted as one of FB.Init's options; it
		// is fixed to false here.
		bool IsProd = false;

		IntegrationInitialised = integrationInitialised;
			
		NTExtensions.LogTime ("STARTING FACEBOOK INIT NOW!");
		FB.Init (FbInitComplete, BuildPublisherSettings.GetFacebookAppId (IsProd), true, !IsProd, true, false, true, FbHideUnity);
	}

	#region Internal callbacks

	/// <summary>
	/// Runs the caller's initialisation callback first, then requests the deep link; a null
	/// callback is skipped but the deep link request still happens.
	/// </summary>
	private void FbInitComplete ()
	{
		if (IntegrationInitialised != null) {
			IntegrationInitialised ();
		}
		// We reach here when initialization has been completed
        FB.GetDeepLink(FbDeepLinkCallback);
	}

    private void FbDeepLinkCallback(FBResult response)
    {
		if (string.IsNullOrEmpty (response.Text))
		{
			return;
		}
		
		NTExtensions.LogTime ("NT: FB deep link: " + response.Text);
    }

	private void FbHideUnity (bool regainingFocus)
	{
	}

	#endregion


	#region IFacebookIntegration implementation
	/// <summary>
	/// The immediate queue runs first. If its job finished during that call, CurrentJob is already
	/// null again, so the background queue also gets a turn in the same call; while an immediate
	/// job is still in progress, background jobs wait.
	/// </summary>
	public void Update ()
	{
		ImmediatePriorityQueue.Update ();
		
		if (ImmediatePriorityQueue.CurrentJob == null)
		{
			BackgroundPriorityQueue.Update ();
		}
	}

	public void Dispose ()
	{
		if (FB.IsLoggedIn) {
			FB.Logout ();
		}
	}

	public bool IsLoggedIn
	{ get { return FB.IsLoggedIn; } }
	
	/// <summary>
	/// Returns null instead of an SDK value whenever the user is not logged in; UserId below
	/// follows the same rule.
	/// </summary>
	public string AccessToken
	{ get { return IsLoggedIn ? FB.AccessToken : null; } }
	public string UserId
	{ get { return IsLoggedIn ? FB.UserId : null; } }

	public void StartExplicitLogin (Action<bool, string> onCompleted)
	{
		ImmediatePriorityQueue.StartJobs (new ISocialMediaJob[]{
			new FacebookEnsureLoggedInJob ()
		}, onCompleted);
	}
	
	public void StartExplicitLogout (Action<bool, string> onCompleted)
	{
		ImmediatePriorityQueue.StartJobs (new ISocialMediaJob[]{
			new FacebookLogoutJob ()
		}, onCompleted);
	}

	public void StartSoftPermissionCheck(string[] permissions, Action<bool, string> onCompleted)
	{
		ImmediatePriorityQueue.StartJobs (new ISocialMediaJob[]{
			new FacebookSoftCheckPermissionsJob (permissions)
		}, onCompleted);
	}

	public void StartRequestPermissions (string[] permissions, Action<bool, string> onCompleted)
	{
		ImmediatePriorityQueue.StartJobs (new ISocialMediaJob[]{
			new FacebookEnsureLoggedInWithPermissionsJob (permissions)
		}, onCompleted);
	}

	/// <summary>
	/// The publish_actions permission job is queued ahead of the post so that step runs before the
	/// link is posted.
	/// </summary>
	public void StartPostLinkText (string message, string link, string caption, string title, Action<bool, string> onCompleted)
	{
		ImmediatePriorityQueue.StartJobs (new ISocialMediaJob[]{
			new FacebookEnsureLoggedInWithPermissionsJob (new string[]{
				"publish_actions"
			}),
			new FacebookPostLinkJob (message, link, caption, title)
		}, onCompleted);
	}
	
	/// <summary>
	/// Passes an empty recipient list, which the share job hands to the SDK as null.
	/// </summary>
	public void StartShareWithFriends (string title, string message, Action<bool, string> onCompleted)
	{
		StartShareWithFriends (title, message, new string[]{}, onCompleted);
	}

	public void StartShareWithFriends (string title, string message, string[] recipients, Action<bool, string> onCompleted)
	{
		ImmediatePriorityQueue.StartJobs (new ISocialMediaJob[]{
			new FacebookEnsureLoggedInJob (),
			new FacebookShareWithFriendsJob (title, message, recipients)
		}, onCompleted);
	}

	/// <summary>
	/// The job delivers its result to onCompleted itself, so the queue gets no handler; the null is
	/// cast to JobCompleteHandler because a bare null would match both StartJobs overloads.
	/// </summary>
	public void StartGetProfileData (string subSection, string[] fields, Action<IDictionary> onCompleted) {

		// This was originally executed with the ImmediatePriorityQueue, however,
		// we don't care if this doesn't get executed ASAP, we want to make sure
		// that more immediate jobs essentially get IN FRONT of it in the queue, so
		// we want to do this operation with the background priority queue instead
		BackgroundPriorityQueue.StartJobs(new ISocialMediaJob[]
		                                  {
					                      new FacebookGetProfileData (subSection, fields, onCompleted)
					                      }, (SocialMediaJobQueue.JobCompleteHandler)null);
	}

	public void StartGetProfilePicture (string userId, string pictureType, Action<UnityEngine.Texture2D> onCompleted) {

		// This was originally executed with the ImmediatePriorityQueue, however,
		// we don't care if this doesn't get executed ASAP, we want to make sure
		// that more immediate jobs essentially get IN FRONT of it in the queue, so
		// we want to do this operation with the background priority queue instead
		BackgroundPriorityQueue.StartJobs(new ISocialMediaJob[]
		                                  {
					                      new FacebookGetProfilePictureJob (userId, pictureType, onCompleted)
					                      }, (SocialMediaJobQueue.JobCompleteHandler)null);
	}

	/// <summary>
	/// With explicitShare the user may be asked for publish_actions; otherwise a soft check runs
	/// that only reads permissions. That check is critical, so queuing it drops pending immediate
	/// jobs, and if it fails the post behind it is discarded unrun. Example: explicitShare false
	/// queues [check, post]; the check fails, the handler is called once with success false, and
	/// the post is disposed.
	/// </summary>
	public void StartPostAction (string action, string objectType, string objectURL, bool explicitShare, Dictionary<string, string> extraParams, SocialMediaJobQueue.JobCompleteHandler onCompleted)
	{
		ISocialMediaJob firstJob;
		if (explicitShare)
		{
			firstJob = new FacebookEnsureLoggedInWithPermissionsJob (new string[]{"publish_actions"});
		}
		else
		{
			firstJob = new FacebookSoftCheckPermissionsJob (new string[]{"publish_actions"});
		}
		ImmediatePriorityQueue.StartJobs (new ISocialMediaJob[]{
			firstJob,
			new FacebookPostActionJob (action, objectType, objectURL, extraParams)
		}, onCompleted);
	}
	
	public void StartPostAction (string action, bool explicitShare, Dictionary<string, string> extraParams, SocialMediaJobQueue.JobCompleteHandler onCompleted)
	{
		ISocialMediaJob firstJob;
		if (explicitShare)
		{
			firstJob = new FacebookEnsureLoggedInWithPermissionsJob (new string[]{"publish_actions"});
		}
		else
		{
			firstJob = new FacebookSoftCheckPermissionsJob (new string[]{"publish_actions"});
		}
		ImmediatePriorityQueue.StartJobs (new ISocialMediaJob[]{
			firstJob,
			new FacebookPostActionJob (action, extraParams)
		}, onCompleted);
	}
	
	public void StartPublishInstall (Action<bool, string> onCompleted)
	{
		BackgroundPriorityQueue.StartJobs (new ISocialMediaJob[]{
			new FacebookPublishInstallJob ()
		}, onCompleted);
	}

	#endregion
}
