/*
 * Defines the poster contract that savers poll each frame, and a base class that sends its
 * parameters in the URL query string. SendProgress authenticates first when the credentials are
 * not valid. SendAuthenticatedProgress then appends the subclass's query string to the store URL
 * and posts it with a JSON content-type and credential headers. Update reports in-progress until
 * the request finishes, then reports success or failure once, and reports SaveInvalid when no
 * request exists. Subclasses supply the query string for a full progress save, a weekly save, a
 * gift sent to a friend, or a gift claimed from a slot.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System;

/// <summary>
/// Implementations start a request in SendProgress and are then polled through Update until it
/// returns a final status.
/// </summary>
public abstract class PlayerProgressionPoster
{
    public abstract void SendProgress(ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer);
    public abstract ProgressSaveStatus Update();
}

public abstract class PostToAmazonUsingURL : PlayerProgressionPoster
{
    protected WWW			    www;
    protected string            playerStoreURL;
    protected FriendProgressItem item;

    protected abstract string GetSerializedString(SocialUserIdentifier localPlayer);
    
    public override void SendProgress(ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer)
    {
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
            Dictionary<string, string> authHeaders = authenticator.CurrentCredentials.CreateHeaders();
            foreach (var header in authHeaders)
            {
                headers.Add(header.Key, header.Value);
            }
        }

        // GetSerializedString runs twice, once for this log line and once for the URL, so a
        // subclass must return the same string both times.
        string vSerializedString = GetSerializedString(localPlayer);
        Debug.Log("Player store URL: " + playerStoreURL + " Post data: " + vSerializedString);
        // The query string is appended straight onto the store URL, and the request carries a
        // fixed ten-byte body, which makes WWW send a POST rather than a GET.
        string requestURL = playerStoreURL + GetSerializedString(localPlayer);

        // Send the request
        this.www = new WWW(requestURL, new byte[10], headers);
    }

    public override ProgressSaveStatus Update()
    {
        // Check www object still exists
        if (this.www == null)
        {
            // Returned before any request exists, after a result has been reported, or when
            // authentication was given up and nothing was sent.
            return ProgressSaveStatus.SaveInvalid;
        }

        if (this.www.isDone)
        {
            // Unlike the post-data base class, a 403 here is reported as an ordinary SaveFailed.
            if (!string.IsNullOrEmpty(this.www.error))
            {
                this.www = null;
                return ProgressSaveStatus.SaveFailed;
            }

            this.www = null;
            return ProgressSaveStatus.SaveSucceeded;
        }

        return ProgressSaveStatus.SaveInProgress;
    }
}

class PostProgressToAmazonUsingURL : PostToAmazonUsingURL
{
    public PostProgressToAmazonUsingURL(string URL)
    {
        playerStoreURL = URL;
    }
    
    protected override string GetSerializedString(SocialUserIdentifier localPlayer)
    {
    	return localPlayer.myProgress.SerializeToPostData();
    }
}

public class PostGiftSendRequestToAmazonUsingURL : PostToAmazonUsingURL
{
    private string friendID;

    public PostGiftSendRequestToAmazonUsingURL(string inURL, string inFriendID)
    {
        playerStoreURL = inURL;
        friendID = inFriendID;
    }

    protected override string GetSerializedString(SocialUserIdentifier localPlayer)
    {
        StringBuilder req = new StringBuilder();
        // With friend ID abc the suffix is ?targetPlayerId=abc, appended directly to the store
        // URL.
        req.Append("?targetPlayerId=");
        req.Append(friendID);

        return req.ToString();
    }
}

public class PostGiftClaimRequestToAmazonUsingURL : PostToAmazonUsingURL
{
    private int giftSlotID;

    public PostGiftClaimRequestToAmazonUsingURL(string inURL, int inGiftSlotID)
    {
        playerStoreURL = inURL;
        giftSlotID = inGiftSlotID;
    }

    protected override string GetSerializedString(SocialUserIdentifier localPlayer)
    {
        StringBuilder req = new StringBuilder();
        // For example, slot 0 is sent as ?slotId=1.
        req.Append("?slotId=");
        // Requests use 1-based slot ids
        req.Append((giftSlotID + 1).ToString());

        return req.ToString();
    }
}

class PostWeeklyProgressToAmazonUsingURL : PostToAmazonUsingURL
{
    public PostWeeklyProgressToAmazonUsingURL(string URL)
    {
        playerStoreURL = URL;
    }
    
    protected override string GetSerializedString(SocialUserIdentifier localPlayer)
    {
    	return localPlayer.myProgress.SerializeWeeklyInfoToPostData();
    }
}
