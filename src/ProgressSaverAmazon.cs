/*
 * Saves full progress by posting it as a JSON body through a PostProgressToAmazonUsingPostData
 * poster, which the base class then polls.
 */
using UnityEngine;

public class ProgressSaverAmazon : ProgressSaver
{
    public override void SaveProgress(ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer)
    {
        CurrentAuthenticator = authenticator;
        saver = new PostProgressToAmazonUsingPostData(this.playerStoreURL);
        saver.SendProgress(authenticator, localPlayer);
    }

    public void SaveProgress(int city, int district, int tower, int floor)
    {
    }
}
