/*
 * Opens the SDK app request dialog once, either with a fixed recipient list or with no list, and
 * logs whom the user chose. The job succeeds whenever the dialog returns no error and the user is
 * still logged in, even if the dialog was cancelled or nobody was picked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using MiniJSON;

public class FacebookShareWithFriendsJob : SocialMediaBaseJob, IDisposable, ISocialMediaJob
{
	private bool HasShownDialog;
	
	private string DialogTitle;
	private string DialogMessage;
	
	private List<string> DialogTo;
	
	public FacebookShareWithFriendsJob(string title, string message, params string[] to)
	{
		DialogTitle = title;
		DialogMessage = message;
		DialogTo = new List<string>(to);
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
		HasShownDialog = true;
		
		NTExtensions.LogTime(string.Format("NT: Attemping apprequest with message: {0}", DialogMessage));
		
		if (FB.IsLoggedIn == false)
		{
			NTExtensions.LogWarningTime("NT: Couldn't send apprequest as we were not logged in");
			OnFailure();
			return;
		}
		
		string Title = DialogTitle;
		FacebookDelegate onRequestFinished = OnAppRequestFinished;
		
		// An empty recipient list is sent as null, not as an empty array.
		FB.AppRequest(DialogMessage, DialogTo.Count == 0 ? null : DialogTo.ToArray(), string.Empty, null, null, string.Empty, Title, onRequestFinished);
		
	}

	private void OnAppRequestFinished(FBResult result)
	{
		if (string.IsNullOrEmpty(result.Error) == false)
		{
			NTExtensions.LogWarningTime(string.Format("NT: Failed to do apprequest, reason: {0}", result.Error));
			OnFailure();
			return;
		}

		if (FB.IsLoggedIn == false)
		{
			NTExtensions.LogWarningTime("NT: Couldn't finish apprequest as user got logged out during request");
			OnFailure();
			return;
		}

		NTExtensions.LogTime("NT: Successfully finished apprequest operation");
		
		
		
		// Recipients only feed the log; the outcome does not depend on them.
		string[] recipients = ParseRecipients(result.Text);
		if (recipients == null || recipients.Length == 0)
		{
			NTExtensions.LogTime("NT: User did not choose anyone for apprequest");
		}
		else
		{
			NTExtensions.LogTime(string.Format("NT: User choose the following people for apprequest: {0}", string.Join(", ", recipients)));
		}

		OnSuccess();
	}
	
	/// <summary>
	/// Returns null when the text is not a JSON object, when "cancelled" is true, or when there is
	/// no "to" key. Otherwise it returns the string entries of "to" and drops any others. Example:
	/// {"to":["a","b"]} gives ["a","b"], and {"cancelled":true} gives null.
	/// </summary>
	private string[] ParseRecipients(string jsonDict)
	{
		var d = MiniJSON.Json.Deserialize(jsonDict) as Dictionary<string, object>;
		if (d == null)
			return null;
		object value;
		if (d.TryGetValue("cancelled", out value) && (bool)value)
			return null; // The user cancelled the dialog
		if (!d.ContainsKey("to"))
			return null; // There are no recipients
		return ((List<object>)d["to"]).OfType<string>().ToArray();
	}
	#endregion
}
