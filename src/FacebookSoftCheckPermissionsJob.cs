/*
 * Confirms, without prompting the user, that the logged-in account already holds every requested
 * permission. It reads /me/permissions once and compares the reply. The job fails if nobody is
 * logged in, the request errors, the user logs out meanwhile, or any permission is missing or not
 * granted. It is critical, so the queue drops other pending jobs when it is queued and discards
 * the jobs behind it when it fails.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using Facebook;

public class FacebookSoftCheckPermissionsJob : SocialMediaBaseJob, IDisposable, ISocialMediaJob
{
	private readonly string[] RequiredPermissions;
	
	/// <summary>
	/// An empty list is rejected here, so every job has at least one permission to check.
	/// </summary>
	public FacebookSoftCheckPermissionsJob(params string[] requiredPermissions)
	{
		if (requiredPermissions.Length == 0)
		{
			throw new ArgumentNullException("Must checked at least one permission");
		}
		RequiredPermissions = requiredPermissions;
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
	

	
	public override bool IsCritical
	{
		get
		{
			return true;
		}
	}

	bool HasStarted;
	
	public void Update()
	{
		if (HasStarted == false)
		{
			Start();
		}
	}
	#endregion
	
	#region Private methods
	private void Start()
	{
		HasStarted = true;
		
		NTExtensions.LogTime("NT: Facebook soft check for permissions starting");
		
		if (FB.IsLoggedIn == false)
		{
			NTExtensions.LogTime("NT: Not logged in, can't check for permissions, aborting");
			OnFailure();
			return;
		}
		
		NTExtensions.LogTime(string.Format("NT: Facebook logged in, doing permissions checks"));
		FB.API("/me/permissions", Facebook.HttpMethod.GET, OnPermissionCheckFinished);
	}
	
	private void OnPermissionCheckFinished(FBResult result)
	{
		if (string.IsNullOrEmpty(result.Error) == false)
		{
			NTExtensions.LogWarningTime(string.Format("NT: Failed to check if we have requested permissions, assuming failure: {0}", result.Error));
			OnFailure();
			return;
		}
		
		if (FB.IsLoggedIn == false)
		{
			NTExtensions.LogWarningTime(string.Format("NT: User logged out while checking requested permissions"));
			OnFailure();
			return;
		}
		
		// Parse the permissions
		var permissionsDict = Json.Deserialize(result.Text) as Dictionary<string, object>;
		if (HasAcquiredAllPermissions(permissionsDict) == false)
		{
			NTExtensions.LogWarningTime(string.Format("NT: Not all Facebook permissions that were requested are present"));
			OnFailure();
			return;
		}
		
		NTExtensions.LogTime(string.Format("NT: Verified all requested Facebook permissions are present, job considered a success"));
		OnSuccess();
	}

	/// <summary>
	/// Expects a reply shaped like {"data":[{"publish_actions":1,...}]} and reads only the first
	/// element of data. Each required permission must be present with the value 1, and the cast to
	/// long relies on MiniJSON returning whole numbers as long. Example: requiring publish_actions
	/// with {"data":[{"publish_actions":1}]} returns true, while a value of 0 or a missing key
	/// returns false.
	/// </summary>
	private bool HasAcquiredAllPermissions(Dictionary<string, object> permissionsDict)
	{
		
		if (permissionsDict == null || !permissionsDict.ContainsKey("data"))
		{
            NTExtensions.LogErrorTime("NT: Critical error in returned permissions string, no \"data\" block found.");
            return false;
		}
		
		var dataList = permissionsDict["data"] as List<object>;
		if (dataList == null || dataList.Count == 0)
		{
			NTExtensions.LogErrorTime("NT: Critical error in returned permissions string, \"data\" block malformed.");
            return false;
		}
		
		var permissions = dataList[0] as Dictionary<string, object>;
		if (permissions == null || permissions.Count == 0)
		{
			if (RequiredPermissions.Length > 0)
			{
				NTExtensions.LogErrorTime("NT: No permissions available at all.");
            	return false;
			}
		}
		
		foreach (var requiredPerm in RequiredPermissions)
		{
			object permissionValue;
			
			if (permissions.TryGetValue(requiredPerm, out permissionValue) == false)
			{
				NTExtensions.LogErrorTime(string.Format("NT: Missing requested permission: {0}", requiredPerm));
				return false;
			}
			
			if (((long)permissionValue) != 1L)
			{
				NTExtensions.LogErrorTime(string.Format("NT: Wrong value on permission: {0} -> {1}", requiredPerm, permissionValue));
				return false;
			}
			
		}
		return true;
	}
	#endregion
}
