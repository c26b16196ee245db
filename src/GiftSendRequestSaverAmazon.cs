/*
 * Posts a gift-send request for one friend through the shared ProgressSaver polling, and passes
 * that friend to OnGiftSent when the post succeeds.
 */
using UnityEngine;

public class GiftSendRequestSaverAmazon : ProgressSaver
{
    private string friendID;

    /// <summary>
    /// Told the friend's id once the server has accepted the gift.
    /// </summary>
    public System.Action<string> OnGiftSent;

    /// <summary>
    /// Must be called before SaveProgress, because the friend ID is copied into the poster when the
    /// poster is built.
    /// </summary>
    public void SetCurrentFriendID(string inFriendID)
    {
        friendID = inFriendID;
    }

    public override void SaveProgress(ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer)
    {
        CurrentAuthenticator = authenticator;
        saver = new PostGiftSendRequestToAmazonUsingURL(playerStoreURL, friendID);
        saver.SendProgress(authenticator, localPlayer);
    }

    protected override void SaveSucceeded()
    {
        if (OnGiftSent != null)
        {
            OnGiftSent(friendID);
        }
    }
}
