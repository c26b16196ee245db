using System;
using UnityEngine;
using Facebook;
using System.Collections.Generic;
using System.Collections;
using MiniJSON = Facebook.MiniJSON.Json;
using SocialMedia;

/// <summary>
/// Runs one Graph request for fields of the logged-in user and passes the parsed JSON to the
/// callback, or null to it when the request fails.
/// </summary>
public class FacebookGetProfileData : SocialMediaBaseJob, ISocialMediaJob
{
    private bool HasStarted = false;
    private string SubSection;
    private string[] Fields;
    private Action<IDictionary> CurrentOnCompletedEvent;

    public FacebookGetProfileData(string subSection, string[] fields, Action<IDictionary> onCompleted)
    {
        SubSection = subSection;
        Fields = fields;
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
        if (!FB.IsLoggedIn) { NTExtensions.LogWarningTime("NT: Couldn't get profile data as we were not logged in"); if (CurrentOnCompletedEvent != null) { CurrentOnCompletedEvent(null); } OnFailure(); return; }
        // For example, a sub-section "friends" with fields {"id","name"} gives
        // "/me/friends?fields=id,name". A null sub-section gives "/me?fields=...".
        string formatedProfileDataUrl = String.Format("/me{0}?fields={1}", SubSection == null ? "" : '/' + SubSection, String.Join(",", Fields));
        FB.API(formatedProfileDataUrl, Facebook.HttpMethod.GET, OnGraphRequestCompleted, null);
    }

    private void OnGraphRequestCompleted(FBResult result)
    {
        // Unlike the login jobs, this checks for null only, so an empty error string counts as
        // success.
        if (result.Error != null) { NTExtensions.LogErrorTime(String.Format("NT: FB get profile data error: {0}", result.Error)); if (CurrentOnCompletedEvent != null) { CurrentOnCompletedEvent(null); } OnFailure(); return; }
        NTExtensions.LogTime(String.Format("NT: FB get profile data result: {0}", result.Text));

        // Non-object JSON becomes null through the "as" cast, and the callback still runs.
        if (CurrentOnCompletedEvent != null) { CurrentOnCompletedEvent(Facebook.MiniJSON.Json.Deserialize(result.Text) as IDictionary); }
        OnSuccess();
    }

    bool ISocialMediaJob.IsDone { get { return IsDone; } }
    bool ISocialMediaJob.WasSuccessful { get { return WasSuccessful; } }
}
