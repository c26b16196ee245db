using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Authenticates when needed, then runs one retriever per friend request and reports each result as
/// it finishes.
/// </summary>
public class ProgressLoaderAmazon : MonoBehaviour, ProgressLoaderInterface
{
    private PlayerProgressionRetrieverFactory retrieverFactory;
    private List<IPlayerProgressionRetriever> workers = new List<IPlayerProgressionRetriever>();
    /// <summary>
    /// Starts as a no-op so finished workers never call a null delegate.
    /// </summary>
    private Action<FriendProgressItem, bool> workerComplete = (a, b) => { };
    private ProgressAuthenticatorInterface CurrentAuthenticator;

    public void SetFactory(PlayerProgressionRetrieverFactory inFactory) { this.retrieverFactory = inFactory; }


    public void LoadProgress(ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer, FriendProgressItem friend, Action<FriendProgressItem, bool> completeCallback)
    {
        // A null authenticator skips authentication entirely.
        if (authenticator != null && !authenticator.HasValidCredentials)
        {
            CurrentAuthenticator = authenticator;
            // Remembered so a later not-authenticated result can clear its credentials.
            authenticator.Authenticate(localPlayer, x => { LoadAuthenticatedProgress(authenticator, friend, completeCallback); });
        }
        else
        {
            LoadAuthenticatedProgress(authenticator, friend, completeCallback);
        }
    }

    private void LoadAuthenticatedProgress(ProgressAuthenticatorInterface authenticator, FriendProgressItem friend, Action<FriendProgressItem, bool> completeCallback)
    {
        // Authentication failure ends here, reported to completeCallback as a failed load.
        if (authenticator != null && !authenticator.HasValidCredentials)
        {
            NTExtensions.LogErrorTime("Must have valid credentials at this point to load progress, aborting query.");
            completeCallback(friend, false);
            return;
        }

        IProgressResponseDecoder decoder = new AmazonProgressResponseDecoder(friend);

        IPlayerProgressionRetriever worker = retrieverFactory.CreateRetriever(authenticator, friend, decoder);
        if( worker != null )
        {
            workers.Add(worker);
            // Only the latest callback is kept, so results of earlier concurrent requests are
            // reported to the newest caller.
            workerComplete = completeCallback;
        }
    }

    public void Update()
    {
        List<IPlayerProgressionRetriever> workerToRemove = new List<IPlayerProgressionRetriever>();
        List<IPlayerProgressionRetriever> workerFailed = new List<IPlayerProgressionRetriever>();
        foreach (IPlayerProgressionRetriever worker in workers)
        {
            ProgressRetrieveStatus status = worker.Update(Time.deltaTime);

            if (status != ProgressRetrieveStatus.RetrieveInProgress)
            {
                workerToRemove.Add(worker);
                if (status != ProgressRetrieveStatus.RetrieveSucceeded)
                {
                    workerFailed.Add(worker);
                }
                // Credentials are dropped so the next load authenticates again.
                if (status == ProgressRetrieveStatus.RetrieveNotAuthenticated)
                {
                    if (CurrentAuthenticator != null)
                    {
                        CurrentAuthenticator.ClearCredentials();
                    }
                }
            }
        }

        // Removal happens after the loop because the list cannot change while it is being
        // enumerated.
        foreach (IPlayerProgressionRetriever worker in workerToRemove)
        {
            workers.Remove(worker);
            workerComplete(worker.GetResult(), !workerFailed.Contains(worker));
        }

        workerToRemove.Clear();
    }
}
