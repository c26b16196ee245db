/*
 * Downloads a Graph API profile picture for any user ID and picture type, started by the first
 * Update. An access token is added only when a session exists, so the request is also made while
 * logged out. The callback receives the returned texture, or null after a failed request.
 */
using System;
using UnityEngine;
using Facebook;
using MiniJSON = Facebook.MiniJSON.Json;
using SocialMedia;


public class FacebookGetProfilePictureJob : SocialMediaBaseJob, ISocialMediaJob
{
    private bool HasStarted = false;
    private string UserId;
    private string PictureType;
    private Action<Texture2D> CurrentOnCompletedEvent;

    public FacebookGetProfilePictureJob(string userId, string pictureType, Action<Texture2D> onCompleted)
    {
        UserId = userId;
        PictureType = pictureType;
        CurrentOnCompletedEvent = onCompleted;
    }

    public void Dispose()
    {

    }

    public void Update()
    {
        if (HasStarted) { return; }
        Start();
    }

    private void Start()
    {

        HasStarted = true;
        // For user ID "123" and type "large" the path is "/123/picture?type=large", with
        // "&access_token=..." appended when logged in.
        string pictureRequestUrl = String.Format("/{0}/picture?type={1}", UserId, PictureType);
        if (FB.IsLoggedIn) { pictureRequestUrl += String.Format("&access_token={0}", FB.AccessToken); }

        FB.API(pictureRequestUrl, Facebook.HttpMethod.GET, OnGraphRequestCompleted, null);
    }

    private void OnGraphRequestCompleted(FBResult result)
    {
        if (result.Error != null) 
		{ 
			NTExtensions.LogErrorTime(String.Format("NT: FB get profile picture error: {0}", result.Error)); 
			OnFailure(); 
			if (CurrentOnCompletedEvent != null) { CurrentOnCompletedEvent(null); }
			return; 
		}
        // A success without a texture logs "null" and passes null to the callback.
        NTExtensions.LogTime(String.Format("NT: FB get profile data result: {0}", result.Texture == null ? "null" : String.Format("{0}x{1}", result.Texture.width, result.Texture.height)));

        if (CurrentOnCompletedEvent != null) { CurrentOnCompletedEvent(result.Texture); }
        OnSuccess();
    }

    bool ISocialMediaJob.IsDone { get { return IsDone; } }
    bool ISocialMediaJob.WasSuccessful { get { return WasSuccessful; } }
}
