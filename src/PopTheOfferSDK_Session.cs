/*
 * On application quit, closes the terms session and then the offers session, each in its own try
 * so that a failure in the first does not skip the second.
 */
using UnityEngine;

public class PopTheOfferSDK_Session : MonoBehaviour
{
	void OnApplicationQuit() 
	{
		NTExtensions.LogTime("Ending Pop the Offer Session");
	
		try
		{
			PopTheOfferTerms.closeTermsSession();
		}
		catch
		{
			Debug.Log("PopTheOfferTerms");
		}
		
		try
		{
			PopTheOfferSDK.closeOffersSession();
		}
		catch
		{
			Debug.Log("PopTheOfferSDK");
		}
		
	}
}
