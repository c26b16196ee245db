/*
 * Adds a GiftSendRequestSaverAmazon component to the owner, sets its URL from savePostURL through
 * GetAmazonUrl, and returns it as a progress saver.
 */
using UnityEngine;

public class GiftSendRequestSaverAmazonFactory : ProgressSaverFactoryInterface 
{
    public string savePostURL;

    public override ProgressSaverInterface ConstructProgressSaver(GameObject owner)
    {
		GiftSendRequestSaverAmazon result = owner.AddComponent<GiftSendRequestSaverAmazon>();
		result.SetURL(BuildPublisherSettings.GetAmazonUrl(savePostURL));
		return result;
    }
}
