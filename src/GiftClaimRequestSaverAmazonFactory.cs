/*
 * Asset that adds a GiftClaimRequestSaverAmazon component to the given object and points it at
 * savePostURL, resolved through BuildPublisherSettings.GetAmazonUrl.
 */
using UnityEngine;

public class GiftClaimRequestSaverAmazonFactory : ScriptableObject
{
    public string savePostURL;

    public GiftClaimRequestSaverAmazon ConstructProgressSaver(GameObject owner)
    {
        GiftClaimRequestSaverAmazon result = owner.AddComponent<GiftClaimRequestSaverAmazon>();
        result.SetURL(BuildPublisherSettings.GetAmazonUrl(savePostURL));
        return result;
    }
}
