/*
 * Sends player progress as a JSON body to a store URL and reports the request's state when polled.
 * SendProgress first refreshes credentials when the authenticator has no valid ones.
 * SendAuthenticatedProgress then builds the headers and starts the POST, and subclasses choose
 * which serialisation of the player's progress goes in the body. Update turns the finished request
 * into a save status.
 */
using UnityEngine;
using System.Collections;

public abstract class PostToAmazonUsingPostData : PlayerProgressionPoster
{
    protected string			playerStoreURL;
    protected WWW			    www;

    protected abstract string GetSerializedString(SocialUserIdentifier localPlayer);
    
    public override void SendProgress(ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer)
    {
        // A null authenticator skips authentication and sends the request without credential
        // headers.
        if (authenticator != null && ! authenticator.HasValidCredentials)
    	{
            // Try and get new credentials
            authenticator.Authenticate(localPlayer, (SocialUserIdentifier x) =>
                {
                    SendAuthenticatedProgress(authenticator, x);
                });
        }
        else
    	{
    	    SendAuthenticatedProgress(authenticator, localPlayer);
    	}
    }

    /// <summary>
    /// Credentials are checked again here because this also runs from the authentication callback;
    /// if they are still invalid nothing is sent and www is left as it was.
    /// </summary>
    protected void SendAuthenticatedProgress(ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer)
    {
        if (authenticator != null && ! authenticator.HasValidCredentials)
        {
            // Give up
            "Must have valid credentials at this point to send progress, aborting post.".LogErrorTime();
            return;
        }

        // Headers go in a hashtable; hurrah
        Hashtable headers = new Hashtable();
        headers.Add("Content-Type", "application/json; charset=utf-8");
        if (authenticator != null)
        {
            var authHeaders = authenticator.CurrentCredentials.CreateHeaders();
            foreach (var header in authHeaders)
            {
                // Hashtable.Add throws on a duplicate key, so the credential headers must not
                // repeat Content-Type.
                headers.Add(header.Key, header.Value);
            }
        }

        www = new WWW(playerStoreURL, System.Text.Encoding.UTF8.GetBytes(GetSerializedString(localPlayer)), headers);
    }
    
	public override ProgressSaveStatus Update()
    {
        if (www != null)
        {
    	    if(www.isDone)
    	    {
    	        ProgressSaveStatus returnVal;
    	        if(!string.IsNullOrEmpty(www.error))
    		    {
    	            // For example, an error beginning with 403 yields SaveNotAuthenticated, while
    	            // any other error, such as one starting with 500, yields SaveFailed.
    	            returnVal = www.error.StartsWith("403") ? ProgressSaveStatus.SaveNotAuthenticated : ProgressSaveStatus.SaveFailed;
    		    }
    		    else
    		    {
    	            returnVal = ProgressSaveStatus.SaveSucceeded;
    		    }
                // Cleared so each result is reported once; later calls return SaveInProgress.
                this.www = null;
                return returnVal;
    	    }
	    }
    	return ProgressSaveStatus.SaveInProgress;
    }
}

public class PostProgressToAmazonUsingPostData : PostToAmazonUsingPostData
{
    public PostProgressToAmazonUsingPostData(string inURL)
	{
	    this.playerStoreURL = inURL;
	}
    
    protected override string GetSerializedString(SocialUserIdentifier localPlayer)
	{
        return localPlayer.myProgress.SerializeToJSON();
	}
}

public class PostWeeklyProgressToAmazonUsingPostData : PostToAmazonUsingPostData
{
    public PostWeeklyProgressToAmazonUsingPostData(string inURL)
	{
	    this.playerStoreURL = inURL;
	}
    
    protected override string GetSerializedString(SocialUserIdentifier localPlayer)
    {
        return localPlayer.myProgress.SerializeWeeklyInfoToJSON();
    }
}
