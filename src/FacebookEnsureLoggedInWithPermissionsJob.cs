/*
 * Ensures a Facebook session that holds every permission named at construction, as a chain of
 * asynchronous steps started by the first Update. Without a session it first logs in with basic
 * read access. It then logs in again asking for the joined permission list, and finally reads
 * /me/permissions from the Graph API to confirm the grant. Each callback fails the job on error
 * text or on a lost session, and only a reply listing every required permission with the value 1
 * calls OnSuccess.
 */
using System;

using System.Collections.Generic;
using UnityEngine;
using Facebook;
using SocialMedia;
using MiniJSON;



/// <summary>
/// This job ensures that we are logged into Facebook with 
/// all of the requested permissions
/// </summary>
public class FacebookEnsureLoggedInWithPermissionsJob : SocialMediaBaseJob, ISocialMediaJob
{
    private bool HasStarted = false;
	private bool HasReauthorizedForPublish = false;
    private readonly string[] RequiredPermissions;
	
	/// <summary>
	/// Takes the permission names as params, so a call with no arguments arrives as an empty array
	/// and is rejected here.
	/// </summary>
	public FacebookEnsureLoggedInWithPermissionsJob(params string[] requiredPermissions)
	{
		if(requiredPermissions.Length == 0)
		{
			throw new ArgumentNullException("Must request at least one permission");
		}
		this.RequiredPermissions = requiredPermissions;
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
        // Start runs once; after it, the job advances only through the login and API callbacks.
        if(HasStarted) { return; }
        Start();		
	}
	
	
	private void StartBasicLogin()
	{
		FB.Login("basic_info", OnBasicLoginFinished);
	}
	
	private void StartLoginWithExtraPermissions()
	{
		// Permissions are sent as one comma-joined string, e.g. {"email", "publish_actions"}
		// becomes "email,publish_actions".
		string permissionString = RequiredPermissions.Length == 0 ? "basic_info" : String.Join(",", RequiredPermissions);
		NTExtensions.LogTime(String.Format("NT: Requesting the following permissions: {0}", permissionString));
        FB.Login(permissionString, OnLoginWithExtraPermissionsFinished);
	}
	
	private void Start()
	{		
		HasStarted = true;
		NTExtensions.LogTime("NT: Facebook with permissions starting logging in");
		// Permissions are only requested on top of an existing session, so a missing one is
		// created first and OnBasicLoginFinished continues the chain.
		if(!FB.IsLoggedIn) 
		{ 
			NTExtensions.LogTime("NT: Not previously logged in, logging in with basic read permissions first");
			StartBasicLogin();
			return;
		}
		NTExtensions.LogTime("NT: Already logged in, acquiring extra permissions now, if needed");
		StartLoginWithExtraPermissions();
	}
	
    private void OnBasicLoginFinished(FBResult result) 
	{        
		if (!String.IsNullOrEmpty(result.Error))
		{
			NTExtensions.LogWarningTime(String.Format("NT: Failed to do permission-less login, reason: {0}", result.Error)); 
			OnFailure(); 
			return; 
		}
		if (!FB.IsLoggedIn)
		{
			NTExtensions.LogWarningTime(String.Format("NT: User cancelled permission-less login")); 
			OnFailure(); 
			return; 
		}
		NTExtensions.LogTime(String.Format("NT: Facebook successfully logged in (without permissions), now acquiring extra permissions (if needed)"));
		StartLoginWithExtraPermissions();
	}
	
    private void OnLoginWithExtraPermissionsFinished(FBResult result) 
	{        
        if (!String.IsNullOrEmpty(result.Error))
        { 
			NTExtensions.LogWarningTime(String.Format("NT: Failed to acquire extra permissions, reason: {0}", result.Error)); 
			OnFailure(); return; 
		}
        if (!FB.IsLoggedIn)
		{
			NTExtensions.LogWarningTime(String.Format("NT: User completely cancelled login while acquiring extra permissions")); 
			OnFailure(); 
			return; 
		}
		NTExtensions.LogTime(String.Format("NT: Facebook login with extra permissions succeeded, now checking if all permissions were granted"));
		// A successful login does not show which permissions the user accepted, so the granted set
		// is fetched and checked before success.
		FB.API ("/me/permissions", Facebook.HttpMethod.GET, OnPermissionCheckFinished, null);
	}
	
	private void OnPermissionCheckFinished(FBResult result)
	{
        if (!String.IsNullOrEmpty(result.Error))
        { 
			NTExtensions.LogWarningTime(String.Format("NT: Failed to check if we acquired extra permissions, assuming failure: {0}", result.Error)); 
			OnFailure(); return; 
		}
        if (!FB.IsLoggedIn)
		{
			NTExtensions.LogWarningTime(String.Format("NT: User completely cancelled login while checking extra permissions")); 
			OnFailure(); 
			return; 
		}
		// A reply that is not a JSON object becomes null through the as cast and is then treated
		// as missing permissions.
		if(!HasAcquiredAllPermissions(Json.Deserialize(result.Text) as Dictionary<string, object>))
		{
			NTExtensions.LogWarningTime(String.Format("NT: Not all Facebook permissions that were requested were granted"));
			OnFailure(); 
			return; 
		}
		NTExtensions.LogTime(String.Format("NT: Verified all requested Facebook permissions were granted, full login completed successfully"));
		OnSuccess();
	}
	
	/// <summary>
	/// Expects the reply shape {"data":[{name:1, ...}]} and reads only the first element of data;
	/// with required {"email"}, {"data":[{"email":1}]} passes while {"data":[{"email":0}]} or a
	/// reply without email fails.
	/// </summary>
	private bool HasAcquiredAllPermissions(Dictionary<string, object> permissionsDict)
	{
		if(permissionsDict == null || !permissionsDict.ContainsKey("data"))
		{
			NTExtensions.LogErrorTime("NT: Critical error in returned permissions string, no \"data\" block found.");
			return false;
		}
		var permissionsArray = permissionsDict["data"] as List<object>;
		if(permissionsArray == null || permissionsArray.Count == 0)
		{
			NTExtensions.LogErrorTime("NT: Critical error in returned permissions string, \"data\" block malformed.");
			return false;
		}
		var permissionsFirstElementDict = permissionsArray[0] as Dictionary<string, object>;
		if (permissionsFirstElementDict == null || permissionsFirstElementDict.Count == 0)
		{
			if(RequiredPermissions.Length > 0) // we do not require any permissions for the initial login
			{
				NTExtensions.LogErrorTime("NT: No permissions available at all.");
				return false;
			}
		}

		foreach(string permission in RequiredPermissions)
		{
			object permissionValue;
			// The stored value is unboxed as long, so a missing name or any value other than 1
			// fails the whole check.
			if(!permissionsFirstElementDict.TryGetValue(permission, out permissionValue) || (long)permissionValue != 1)
			{
				NTExtensions.LogErrorTime(String.Format("NT: Missing requested permission: {0}", permission));
				return false;
			}
			if((long)permissionValue != 1)
			{
				NTExtensions.LogErrorTime(String.Format("NT: Wrong value on permission: {0} -> {1}", permission, permissionValue));
				return false;
			}
		}
		
		return true;
	}
	
	bool ISocialMediaJob.IsDone { get { return IsDone; } }
	bool ISocialMediaJob.WasSuccessful { get { return WasSuccessful; } }
}
