/*
 * Runs a Facebook login as a polled job that reports itself as critical. The first Update starts
 * it; Start succeeds at once when a session exists and otherwise asks FB.Login for basic read
 * access. OnLoginFinished fails on any error text or a missing session and succeeds otherwise.
 */
using System;
using UnityEngine;
using Facebook;
using SocialMedia;

/// <summary>
/// This job ensures that we are logged into Facebook
/// </summary>
public class FacebookEnsureLoggedInJob : SocialMediaBaseJob, ISocialMediaJob
{
    private bool HasStarted = false;
	
	public FacebookEnsureLoggedInJob()
	{
	}
    
	public void Dispose()
	{
	}
	
    public override bool IsCritical
    {
        get { return true; }
    }
	
	public void Update()
	{		
		if(!HasStarted) { Start(); }
		// Checked on every poll, so a session that appears without a callback still ends the job.
		if(FB.IsLoggedIn) { OnSuccess(); return; }
	}
	
	private void Start()
	{		
		HasStarted = true;
		NTExtensions.LogTime(String.Format("NT: Facebook starting basic log in"));
        if (FB.IsLoggedIn) { OnSuccess(); return; }
        FB.Login("basic_info", OnLoginFinished);
	}
	
    private void OnLoginFinished(FBResult result) 
	{        
        if (!String.IsNullOrEmpty(result.Error))
            {NTExtensions.LogErrorTime(String.Format("NT: Failed to login, reason: {0}", result.Error)); OnFailure(); return; }
        if (!FB.IsLoggedIn)
            {NTExtensions.LogErrorTime(String.Format("NT: User cancelled login")); OnFailure(); return; }
		NTExtensions.LogTime(String.Format("NT: Facebook successfully logged in"));
		OnSuccess();
	}
	
	bool ISocialMediaJob.IsDone { get { return IsDone; } }
	bool ISocialMediaJob.WasSuccessful { get { return WasSuccessful; } }
}
