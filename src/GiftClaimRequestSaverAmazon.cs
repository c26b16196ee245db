/*
 * Runs several gift-claim posts at once, each for one gift slot, and reports each outcome through
 * that request's callbacks. SaveProgress wraps a URL-based claim poster, its authenticator, slot
 * and callbacks in a container, queues it and starts the post. Update runs each frame, polls every
 * queued poster and removes those that reach a final status. A server rejection on authentication
 * also clears the authenticator's credentials before the failure callback runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GiftClaimRequestSaverAmazon : MonoBehaviour
{
    private string playerStoreURL;
    /// <summary>
    /// Nothing keys this list, so two claims for the same slot are kept and polled as separate
    /// entries.
    /// </summary>
    private List<ClaimRequestContainer> requests = new List<ClaimRequestContainer>();

    public void SetURL(string url)
    {
        playerStoreURL = url;
    }

    void Update()
    {
        // Clean up save finished callbacks
        List<ClaimRequestContainer> requestsToRemove = new List<ClaimRequestContainer>();

        // Finished containers are gathered and removed after this loop, because removing inside
        // the indexed loop would skip the entry that shifts into the freed index.
        for (int ii = 0; ii < requests.Count; ++ii)
        {
            var cont = this.requests[ii];

            if (cont.saver != null)
            {
                ProgressSaveStatus result = cont.saver.Update();

                switch (result)
                {
                    case ProgressSaveStatus.SaveSucceeded:
                        cont.saver = null;
                        if (cont.successCallback != null)
                        {
                            cont.successCallback(cont.slotId);
                        }
                        // Signal to remove this callback
                        requestsToRemove.Add(cont);
                        break;
                    case ProgressSaveStatus.SaveFailed:
                        cont.saver = null;
                        if (cont.failureCallback != null)
                        {
                            cont.failureCallback(cont.slotId);
                        }
                        requestsToRemove.Add(cont);
                        break;
                    case ProgressSaveStatus.SaveNotAuthenticated:
                        ("ProgressSaverAmazon Save failed; client thought it was " +
                         "authenticated but server said it wasn't").LogWarningTime();

                        // Give up and invalidate our current authenticator
                        cont.saver = null;
                        if (cont.authenticator != null)
                        {
                            cont.authenticator.ClearCredentials();
                        }
                        if (cont.failureCallback != null)
                        {
                            cont.failureCallback(cont.slotId);
                        }
                        requestsToRemove.Add(cont);
                        break;
                    // SaveInProgress and SaveInvalid end up here, so the container stays queued
                    // and is polled again next frame.
                    default:
                        break;
                }
            }
        }

        foreach (var cont in requestsToRemove)
        {
            this.requests.Remove(cont);
        }
    }

    public void SaveProgress(ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer, int slotId, Action<int> successCallback, Action<int> failureCallback)
    {
        var claimReq = new ClaimRequestContainer();
        claimReq.saver = new PostGiftClaimRequestToAmazonUsingURL(this.playerStoreURL, slotId);
        claimReq.authenticator = authenticator;
        claimReq.successCallback = successCallback;
        claimReq.failureCallback = failureCallback;
        claimReq.slotId = slotId;
        // The container is queued before sending, so Update polls whatever request SendProgress
        // starts, including one started later from an authentication callback.
        requests.Add(claimReq);
        claimReq.saver.SendProgress(authenticator, localPlayer);
    }

    private class ClaimRequestContainer
    {
        public PlayerProgressionPoster saver;
        public ProgressAuthenticatorInterface authenticator { get; set; }
        public int slotId;
        public Action<int> successCallback;
        public Action<int> failureCallback;
    }
}
