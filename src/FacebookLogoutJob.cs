/*
 * Logs out of Facebook as a polled job: it succeeds once no session exists, calls FB.Logout on the
 * first poll that sees a session, and fails if the session outlives MaxWaitTime.
 */
using System;
using UnityEngine;
using Facebook;
using MiniJSON = Facebook.MiniJSON.Json;
using SocialMedia;

public class FacebookLogoutJob : SocialMediaBaseJob, ISocialMediaJob
{
    private bool LoggingOut { get; set; }
    private DateTime LogoutStartTime { get; set; }
    private TimeSpan MaxWaitTime = TimeSpan.FromSeconds(15.0);
	
	public FacebookLogoutJob()
	{
		
	}

    public void Update()
    {        
        // Checked first on every poll, so an already logged-out user succeeds without a logout
        // call.
        if (!FB.IsLoggedIn) { OnSuccess(); return; }
        if (!LoggingOut)
        {
            LoggingOut = true;
            LogoutStartTime = DateTime.UtcNow;
            FB.Logout();
            return;
        }

        // when the FB.Logout() call comes back, then we hopefully have FB.IsLoggedIn == False

        if (LoggingOut && DateTime.UtcNow - LogoutStartTime > MaxWaitTime)
        {
            OnFailure();
            return;
        }
    }

    public void Dispose()
    {
    }

    bool ISocialMediaJob.IsDone { get { return IsDone; } }
    bool ISocialMediaJob.WasSuccessful { get { return WasSuccessful; } }
}
