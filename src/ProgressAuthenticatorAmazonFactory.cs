/*
 * Adds a ProgressAuthenticatorAmazon to the owner and sets its base URL from
 * AmazonAuthenticatorUrl, resolved through BuildPublisherSettings.GetAmazonUrl.
 */
using UnityEngine;

public class ProgressAuthenticatorAmazonFactory : ProgressAuthenticatorFactoryInterface
{
	public string AmazonAuthenticatorUrl;

	public override ProgressAuthenticatorInterface ConstructProgressAuthenticator(GameObject owner)
	{
		ProgressAuthenticatorAmazon result = owner.AddComponent<ProgressAuthenticatorAmazon>();
		result.BaseAmazonUrl = BuildPublisherSettings.GetAmazonUrl(AmazonAuthenticatorUrl);
		return result;
	}
}
