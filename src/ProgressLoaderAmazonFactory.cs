/*
 * Adds a ProgressLoaderAmazon to the owner and gives it a retriever factory. With UseStubData set,
 * that factory makes stub retrievers that answer after AmazonWebServerTimeout seconds; otherwise
 * it makes WWW retrievers aimed at the resolved URL with the same timeout.
 */
using UnityEngine;

public class ProgressLoaderAmazonFactory : ProgressLoaderFactoryInterface 
{
    public bool UseStubData;
    public string AmazonWebServerURL;
    public float AmazonWebServerTimeout;

    public override ProgressLoaderInterface ConstructProgressLoader(GameObject owner)
    {
        PlayerProgressionRetrieverFactory factory = null;
		if (UseStubData)
		{
			factory = new ProgressionRetrieverStubFactory(AmazonWebServerTimeout);
		}
		else
		{
			string authUrl = BuildPublisherSettings.GetAmazonUrl(AmazonWebServerURL);
			factory = new ProgressionRetrieverFromWWWFactory(authUrl, AmazonWebServerTimeout);
		}

        ProgressLoaderAmazon loader = owner.AddComponent<ProgressLoaderAmazon>();
        loader.SetFactory(factory);
        return loader;
    }
}
