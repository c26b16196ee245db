/*
 * Two factories attach an Amazon progress saver to the owner and give it the URL that
 * BuildPublisherSettings.GetAmazonUrl returns for savePostURL. The first factory builds a
 * full-progress saver and the second a weekly one.
 */
using UnityEngine;

public class ProgressSaverAmazonFactory : ProgressSaverFactoryInterface
{
    public string savePostURL;
    
    public override ProgressSaverInterface ConstructProgressSaver(GameObject owner)
    {
        ProgressSaverAmazon result = owner.AddComponent<ProgressSaverAmazon>();
        result.SetURL(BuildPublisherSettings.GetAmazonUrl(savePostURL));
        return result;
    }
}



public class ProgressSaverWeeklyAmazonFactory : ProgressSaverFactoryInterface
{
    public string savePostURL;
    
    public override ProgressSaverInterface ConstructProgressSaver(GameObject owner)
    {
        WeeklyProgressSaverAmazon result = owner.AddComponent<WeeklyProgressSaverAmazon>();
        result.SetURL(BuildPublisherSettings.GetAmazonUrl(savePostURL));
        return result;
    }
}
