/*
 * Posts one action to the Graph API path built from the app namespace and the action name. The
 * request starts on the first Update, and the job finishes from the request callback.
 */
using System;
using System.Collections.Generic;

public class FacebookPostActionJob : SocialMediaBaseJob, IDisposable, ISocialMediaJob
{
	private const string postActionURL = "/me/{0}:{1}";
	
	private string Action;
	private string objectURL;
	private string objectType;
	
	private Dictionary<string, string> extraParams;
	
	private bool HasStartedPost;
	
	public FacebookPostActionJob(string inAction, string inObjectType, string inObjectURL, Dictionary<string, string> inExtraParams = null)
	{
		Action = inAction ?? string.Empty;
		objectType = inObjectType ?? string.Empty;
		objectURL = inObjectURL ?? string.Empty;
		extraParams = inExtraParams;
	}
	
	/// <summary>
	/// With no object type or URL, StartPost adds no object parameter, only extraParams.
	/// </summary>
	public FacebookPostActionJob(string inAction, Dictionary<string, string> inExtraParams = null)
	{
		Action = inAction ?? string.Empty;
		objectType = string.Empty;
		objectURL = string.Empty;
		extraParams = inExtraParams;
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
	

	
	/// <summary>
	/// HasStartedPost keeps later calls from sending the request again while it is in flight.
	/// </summary>
	public void Update()
	{
		if (HasStartedPost == false)
		{
			StartPost();
		}
	}
	
	public override bool IsPublishing
	{
		get {return true;}
	}
	#endregion
	
	#region Private methods
	
	private void StartPost()
	{
		HasStartedPost = true; 
		
		NTExtensions.LogTime(string.Format("NT: Attemping to post action: {0}", Action));
		
		if (FB.IsLoggedIn == false)
		{
			NTExtensions.LogWarningTime("NT: Couldn't post action as we were not logged in");
			OnFailure();
			return;
		}
		
		// The object URL is sent with the object type as its key, e.g. type "item" and URL u give
		// item=u. extraParams are copied afterwards, so a key they share overrides the object
		// entry.
		Dictionary<string,string> parameters = new Dictionary<string, string>();
		if (!string.IsNullOrEmpty(objectURL))
		{
			parameters[objectType] = objectURL;
		}

		if (extraParams != null)
		{
			foreach (KeyValuePair<string, string> pair in extraParams)
			{
				parameters[pair.Key] = pair.Value;
			}
		}
		// With action "buy", postActionURL yields /me/<namespace>:buy.
		FB.API(string.Format(postActionURL, BuildPublisherSettings.GetFacebookAppNamespace(), Action), Facebook.HttpMethod.POST, OnPostComplete, parameters);
	}
	
	private void OnPostComplete(FBResult result)
	{
		// Any non-empty error fails the job; otherwise the response text is only logged.
		if (string.IsNullOrEmpty(result.Error) == false)
		{
			NTExtensions.LogErrorTime(string.Format("NT: posting action failed, error: {0}", result.Error));
			OnFailure();
			return;
		}
		NTExtensions.LogTime(string.Format("NT: Successfully posted action. Text data: {0}", result.Text));
		
		OnSuccess();
	}
	#endregion
}
