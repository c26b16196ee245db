/*
 * Declares what a Facebook integration offers: login state and token, login and logout, permission
 * checks and requests, posting links and actions, sharing with friends, profile data and pictures,
 * and install publishing. It also has an Update method and IDisposable for teardown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Facebook features that FacebookProxy forwards to; results come back through the callbacks.
/// </summary>
public interface IFacebookIntegration : IDisposable
{
	void Update();
	bool IsLoggedIn { get; }
	string AccessToken { get; }
	string UserId { get; }
	void StartExplicitLogin(Action<bool, string> onCompleted);
	void StartExplicitLogout(Action<bool, string> onCompleted);
	void StartSoftPermissionCheck(string[] permissions, Action<bool, string> onCompleted);
	void StartRequestPermissions(string[] permissions, Action<bool, string> onCompleted);
	void StartPostLinkText(string message, string link, string caption, string title, Action<bool, string> onCompleted);
	void StartShareWithFriends(string title, string message, Action<bool, string> onCompleted);
	/// <summary>
	/// Same as the overload above, but with a list of recipients.
	/// </summary>
	void StartShareWithFriends(string title, string message, string[] recipients, Action<bool, string> onCompleted);
	void StartGetProfileData(string subSection, string[] fields, Action<IDictionary> onCompleted);
	void StartGetProfilePicture(string userId, string pictureType, Action<Texture2D> onCompleted);
	/// <summary>
	/// Unlike the other Start methods, both StartPostAction overloads report through
	/// SocialMediaJobQueue.JobCompleteHandler instead of an Action.
	/// </summary>
	void StartPostAction(string action, string objectType, string objectURL, bool explicitShare, Dictionary<string, string> extraParams, SocialMediaJobQueue.JobCompleteHandler onCompleted);
	void StartPostAction(string action, bool explicitShare, Dictionary<string, string> extraParams, SocialMediaJobQueue.JobCompleteHandler onCompleted);
	void StartPublishInstall(Action<bool, string> onCompleted);
}
