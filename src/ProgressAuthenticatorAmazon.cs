/*
 * Fetches progress-server credentials over WWW for the local player. Authenticate builds a query
 * URL from the player's provider name, player ID and auth token, then starts one request; calls
 * made while it runs only add callbacks to that request. Updates polls the request, parses the
 * JSON into ProgressCredentialsAmazon and stores the result as CurrentCredentials, or null if
 * anything fails. It then runs every callback and clears the request. HasValidCredentials stays
 * true while credentials exist and have not expired, and ClearCredentials forces a fresh fetch.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Prime31;
using System;

public class ProgressAuthenticatorAmazon : MonoBehaviour, ProgressAuthenticatorInterface
{
    /// <summary>
    /// Groups one WWW request with the player it was started for and the callbacks to run when it
    /// completes.
    /// </summary>
    private class AuthenticationRequest
    {
        public AuthenticationRequest(SocialUserIdentifier localPlayer, WWW wwwRequest)
        {
            LocalPlayer = localPlayer;
            WwwRequest = wwwRequest;
            FinishedCallbacks = new List<AuthenticationFinishedDelegate>();
        }
        public SocialUserIdentifier LocalPlayer { get; private set; }
        public WWW WwwRequest { get; private set; }
        private List<AuthenticationFinishedDelegate> FinishedCallbacks { get; set; }
        public void AddFinishedCallback(AuthenticationFinishedDelegate callback)
        {
            FinishedCallbacks.Add(callback);
        }
        public void Finish()
        {
            foreach(AuthenticationFinishedDelegate callback in FinishedCallbacks)
            {  
                // Every callback receives this request's player, which is the first caller's
                // player even if a later caller passed a different one.
                callback(LocalPlayer);
            }
        }
    }
    public string BaseAmazonUrl { get; set; }
    private ProgressAuthenticatorAmazon.AuthenticationRequest CurrentlyRunningRequest;
    public IFriendProgressCredentials CurrentCredentials { get; private set; }
    public bool HasValidCredentials
    {
        get
        {
            // Expired credentials stay in CurrentCredentials but make this false, so the next load
            // authenticates again.
            return (CurrentCredentials != null) && (DateTime.UtcNow < CurrentCredentials.ExpiryTimeUtc);
        }
    }

    public void ClearCredentials()
    {
        CurrentCredentials = null;
    }

    public void Authenticate(SocialUserIdentifier localPlayer, AuthenticationFinishedDelegate authenticationFinished)
    {
        if (string.IsNullOrEmpty(BaseAmazonUrl))
        {
            NTExtensions.LogErrorTime("Base authentication Amazon URL not set, cannot authenticate");
            return;
        }
								
        FriendProgressItem playerMinProgress = localPlayer.myProgress;
        string finalUrl = 
			string.Format
		(
			"{0}?providerName={1}&providerUserId={2}&providerToken={3}",
			BaseAmazonUrl,
			WWW.EscapeURL(playerMinProgress.idProvider),
			WWW.EscapeURL(playerMinProgress.playerID),
			WWW.EscapeURL(localPlayer.AuthToken)
		);
        // When a request is already running, the new URL is discarded and the callback joins the
        // running request.
        if (CurrentlyRunningRequest == null)
        {
            CurrentlyRunningRequest = new AuthenticationRequest(localPlayer, new WWW(finalUrl));
        }
        CurrentlyRunningRequest.AddFinishedCallback(authenticationFinished);
    }
    private void Start()
    {
        // The component disables itself on start. Updates is not a Unity message name, so it
        // advances only when something calls it.
        gameObject.GetComponent<ProgressAuthenticatorAmazon>().enabled = false;
    }
    public void Updates()
    {
        // Nothing happens until the request has finished.
        if (CurrentlyRunningRequest == null || !CurrentlyRunningRequest.WwwRequest.isDone)
        {
            return;
        }
        ProgressCredentialsAmazon credentials = ParseCredentialsFromCompletedWww(CurrentlyRunningRequest.WwwRequest);
        if (credentials != null)
        {
			// The provider name and player ID come from the request's player, so CreateHeaders can
			// send them along with the server's keys.
			credentials.IdProvider = CurrentlyRunningRequest.LocalPlayer.myProgress.idProvider;
			credentials.PlayerId = CurrentlyRunningRequest.LocalPlayer.myProgress.playerID;
        }
        // This is assigned even when null, so a failed fetch clears older credentials and every
        // callback then sees HasValidCredentials as false.
        CurrentCredentials = credentials;
        CurrentlyRunningRequest.Finish();
        // Cleared after the callbacks have run, so the next Authenticate call starts a new
        // request.
        CurrentlyRunningRequest = null;
    }
    /// <summary>
    /// Parses and stores credentials for a finished request without running its callbacks or
    /// clearing the running request.
    /// </summary>
    private void HandleFinishedRequest(AuthenticationRequest request)
    {
        ProgressCredentialsAmazon credentials = ParseCredentialsFromCompletedWww(request.WwwRequest);
        if (credentials != null)
        {
			credentials.IdProvider = request.LocalPlayer.myProgress.idProvider;
			credentials.PlayerId = request.LocalPlayer.myProgress.playerID;
        }
        CurrentCredentials = credentials;
    }
    /// <summary>
    /// Returns null, after logging the reason, for a request that is unfinished, has failed, is
    /// empty, is not JSON or lacks any required field.
    /// </summary>
    private ProgressCredentialsAmazon ParseCredentialsFromCompletedWww(WWW www)
    {
        if (!www.isDone)
        {
            NTExtensions.LogErrorTime("Error, request for credentials should have completed by now, but hasn't!");
            return null;
        }
        if (www.error != null)
        {
            NTExtensions.LogErrorTime(string.Format("Error attempting to get credentials from server: {0}", www.error));
            return null;
        }
        string s = www.text;
        // The literal text "null" is treated the same as an empty body.
        if (string.IsNullOrEmpty(s) || s == "null")
        {
            NTExtensions.LogErrorTime("Error, empty response from server when trying to retrieve credentials");
            return null;
        }
        Dictionary<string, object> jsonObject = JsonExtensions.dictionaryFromJson(s);
        if (jsonObject == null)
        {
            NTExtensions.LogErrorTime("Error, could not parse credentials response from server as JSON");
            return null;
        }
        ProgressCredentialsAmazon credentials = new ProgressCredentialsAmazon();
        bool expiryTimeValid = false;
        foreach (KeyValuePair<string, object> keyValuePair in jsonObject)
        {
			switch(keyValuePair.Key.ToString())
            {
                case "AccessId":
                    {
                        credentials.AccessId = keyValuePair.Value.ToString();
                        break;
                    }
                case "SecretKey":
                    {
                        credentials.SecretKey = keyValuePair.Value.ToString();
                        break;
                    }
                case "ExpiryTimeUtc":
                    {
                        DateTime parsedTime;
                        // A time with no offset is taken as UTC, and a time with an offset is
                        // converted to UTC.
                        expiryTimeValid = DateTime.TryParse(keyValuePair.Value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out parsedTime);
                        if (expiryTimeValid)
                        {
                            credentials.ExpiryTimeUtc = parsedTime;
                        }
                        break;
                    }
            }
        }

        // An access ID, a secret key and a valid expiry time are all required; if any one is
        // missing, no credentials are returned.
        if (string.IsNullOrEmpty(credentials.AccessId))
        {
            NTExtensions.LogErrorTime("Error, no valid Access ID found on JSON credentials response from server");
            return null;
        }
        if (string.IsNullOrEmpty(credentials.SecretKey))
        {
            NTExtensions.LogErrorTime("Error, no valid Secret Key found on JSON credentials response from server");
            return null;
        }
        if (!expiryTimeValid)
        {
            NTExtensions.LogErrorTime("Error, no valid expiry time found on JSON credentials response from server");
            return null;
        }

        return credentials;
    }
}
