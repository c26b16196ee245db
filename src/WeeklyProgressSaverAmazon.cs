/*
 * Saves weekly progress by posting it as a JSON body through a weekly post-data poster, which the
 * base class then polls.
 */
using UnityEngine;

public class WeeklyProgressSaverAmazon : ProgressSaver
{
    public override void SaveProgress(ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer)
    {
        CurrentAuthenticator = authenticator;
        saver = new PostWeeklyProgressToAmazonUsingPostData(this.playerStoreURL);
        saver.SendProgress(authenticator, localPlayer);
    }
}
