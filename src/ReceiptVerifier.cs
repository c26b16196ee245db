/*
 * Posts a purchase receipt as JSON to the receipt server and reports the result through
 * ReceiptVerificationComplete. VerifyReceipt starts a coroutine that sends the request, retries
 * once, then parses the reply text as a ReceiptVerifyReturnCode name. Start subscribes
 * HandleReceiptVerificationComplete, which logs the outcome, submits analytics events and updates
 * the player's valid, invalid and failed receipt counters. Every caller's purchase details pass
 * through the coroutine unchanged into the event.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Text;


/// <summary>
/// The ReceiptVerifier is a singleton that is used to for automatic receipt verification on purchases.
/// The primary entry point is VerifyReceipt(...), an RPC that makes requests to our private server running our C# Web API.
/// Super important responses are parsed and aggregate stats calculated and sent to the analytics server. 
/// </summary>
public class ReceiptVerifier : SingletonBehaviour<ReceiptVerifier>
{
	/// <summary>
	/// gotResponseFromServer is false only when both attempts failed; returnCode is then None.
	/// </summary>
	public delegate void ReceiptVerificationCompleteDelegate(bool gotResponseFromServer, ReceiptVerifyReturnCode returnCode, string paymentProvider, string productId, int gameCurrencyEarned, IAPCurrencyType gameCurrencyType, decimal localCurrencySpent);
	
	public event ReceiptVerificationCompleteDelegate ReceiptVerificationComplete;

    /// <summary>
    /// The send headers.
    /// </summary>
    private Hashtable SendHeaders = new Hashtable();

    /// <summary>
    /// The receipt server URL.
    /// </summary>
    public const string ReceiptServerURL = "https://receipts.game-server.example/api/GoogleReceiptVerifier";

	/// <summary>
	/// Returns at once; the result arrives only through the event, and StartCoroutine needs this
	/// behaviour active.
	/// </summary>
	public void VerifyReceipt(string paymentProvider, string productId, int gameCurrencyEarned, IAPCurrencyType gameCurrencyType, decimal localCurrencySpent, string receipt, string userId = "", string receiptSignature = "")
	{
		StartCoroutine(VerifyReceiptCoroutine(paymentProvider, productId, gameCurrencyEarned, gameCurrencyType, localCurrencySpent, receipt, userId, receiptSignature));
	}

    protected IEnumerator VerifyReceiptCoroutine(string paymentProvider, string productId, int gameCurrencyEarned, IAPCurrencyType gameCurrencyType, decimal localCurrencySpent, string receipt, string userId = "", string receiptSignature = "")
	{
        string postData = string.Empty;

        // The receipt is inserted raw and must already be a JSON value, while the signature is
        // quoted: receipt {"a":1} and signature xyz give
        // {"Receipt":{"a":1},"ReceiptSignature":"xyz"}.
        postData = "{\"Receipt\":" + receipt + "," + "\"ReceiptSignature\":" + "\"" + receiptSignature + "\"" + "}";

		string resultTextToParse = "None";
        
        // Rebuilds the headers when the coroutine runs before Start has filled them.
        if (this.SendHeaders == null || this.SendHeaders.Count == 0)
        {
            this.SendHeaders = new Hashtable();
            this.SendHeaders.Add("Content-Type", "application/json; charset=utf-8");
        }

        NTExtensions.LogTime("Starting to contact our receipt server at: " + ReceiptServerURL);
        NTExtensions.LogTime("This is our post data length: " + postData.Length);
        using (WWW www = new WWW(ReceiptServerURL, Encoding.UTF8.GetBytes(postData), SendHeaders))
		{
			// Suspends the coroutine until the request completes; the using block disposes the WWW
			// afterwards.
			yield return www;
			resultTextToParse = www.text;

            // Retry once if www fails
            if (www.error != null && ReceiptVerificationComplete != null)
            {
                // The retry happens only while the event has a listener; if the retry succeeds,
                // its text replaces the first reply for parsing.
                using (WWW wwwRetry = new WWW(ReceiptServerURL, Encoding.UTF8.GetBytes(postData), SendHeaders))
                {
                    NTExtensions.LogTime("First contact failed, retrying attempt once");
                    yield return wwwRetry;
                    resultTextToParse = wwwRetry.text;
                    // A second failure reports no server response with code None and ends the
                    // coroutine, skipping the parse.
                    if (wwwRetry.error != null && ReceiptVerificationComplete != null)
                    {
                        NTExtensions.LogTime("Failed to reach receipt server. Error was: " + wwwRetry.error);
                        ReceiptVerificationComplete(false, ReceiptVerifyReturnCode.None, paymentProvider, productId, gameCurrencyEarned, gameCurrencyType, localCurrencySpent);
                        yield break;
                    }
                }
            }

            ReceiptVerifyReturnCode result = ReceiptVerifyReturnCode.None;
		    
			NTExtensions.LogTime("Parsing and handling receipt server result: " + resultTextToParse);

			// Make sure it is parsed ok and we trust the response to use Remote Server database and Analytics DAta
			try
			{
                // The reply must be an enum member name such as "ReceiptVerified"; text that fails
                // to parse, or a listener that throws, ends in the catch, which reports
                // UnrecognisedResponse with gotResponseFromServer true.
                result = (ReceiptVerifyReturnCode)Enum.Parse(typeof(ReceiptVerifyReturnCode), resultTextToParse);

                if (ReceiptVerificationComplete != null)
                    ReceiptVerificationComplete(true, result, paymentProvider, productId, gameCurrencyEarned, gameCurrencyType, localCurrencySpent);
			}
			catch
			{
                if (ReceiptVerificationComplete != null)
                    ReceiptVerificationComplete(true, ReceiptVerifyReturnCode.UnrecognisedResponse, paymentProvider, productId, gameCurrencyEarned, gameCurrencyType, localCurrencySpent);
			}
        }
    }

	private void Start()
	{
		// Subscribed here, so the retry condition and every reported result depend on Start having
		// run.
		ReceiptVerificationComplete += HandleReceiptVerificationComplete;

        this.SendHeaders = new Hashtable();
        this.SendHeaders.Add("Content-Type", "application/json; charset=utf-8");
	}

	/// <summary>
	/// Logs one line per outcome, then submits analytics and updates the stored receipt counters.
	/// </summary>
	private void HandleReceiptVerificationComplete (bool gotResponseFromServer, ReceiptVerifyReturnCode returnCode, string paymentProvider, string productId, int gameCurrencyEarned, IAPCurrencyType gameCurrencyType, decimal localCurrencySpent)
	{
		if(!gotResponseFromServer)
			NTExtensions.LogTime("Receipt NOT Verified by Server - Failed to contact Receipt Server");
		else if(returnCode == ReceiptVerifyReturnCode.FailedToContactPlatformReceiptServer)
			NTExtensions.LogTime("Receipt NOT Verified by Server - Failed to contact platform-specific Receipt Handler");
		else if(returnCode == ReceiptVerifyReturnCode.InvalidRequest)
			NTExtensions.LogTime("Receipt NOT Verified by Server - Invalid Request");
		else if(returnCode == ReceiptVerifyReturnCode.InvalidReceipt)
			NTExtensions.LogTime("Receipt NOT Verified by Server - Invalid Receipt");
		else if(returnCode == ReceiptVerifyReturnCode.TestReceipt)
			NTExtensions.LogTime("Receipt Verified by Server - Test Receipt");
		else if(returnCode == ReceiptVerifyReturnCode.ReceiptVerified)
			NTExtensions.LogTime("Receipt Verified by Server - Valid Receipt");
		else if(returnCode == ReceiptVerifyReturnCode.None)
			NTExtensions.LogTime("Receipt NOT Verified by Server - None response (www error)");
		else
			NTExtensions.LogTime("Receipt NOT Verified by Server - Unrecognised Response");
		
		// Only a verified receipt sends these two events, which differ only in their final bool.
		if(returnCode == ReceiptVerifyReturnCode.ReceiptVerified)
		{
			AnalyticsSubmitter.Instance.Submit( new ReceiptServerValidResponseAnalyticsEvent(
				AnalyticsAttributes.SessionID.CurrentID,
				new AnalyticsAttributes.StoreProductId(productId),
				AnalyticsAttributes.RealWorldCurrencyUsed.LocalCurrency,
				new AnalyticsAttributes.RealWorldCurrencySpent((double)localCurrencySpent),
				AnalyticsAttributes.TimeOfDay.CurrentLocalTime,
				new AnalyticsAttributes.CurrencyTypeReceived(gameCurrencyType),
				new AnalyticsAttributes.CurrencyReceived(gameCurrencyEarned),
				AnalyticsAttributes.PlayerLevel.CurrentLevel,
				AnalyticsAttributes.CampaignProgress.CurrentProgress,
				AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
				AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,
				AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime,
				false));
			AnalyticsSubmitter.Instance.Submit( new ReceiptServerValidResponseAnalyticsEvent(
				AnalyticsAttributes.SessionID.CurrentID,
				new AnalyticsAttributes.StoreProductId(productId),
				AnalyticsAttributes.RealWorldCurrencyUsed.LocalCurrency,
				new AnalyticsAttributes.RealWorldCurrencySpent((double)localCurrencySpent),
				AnalyticsAttributes.TimeOfDay.CurrentLocalTime,
				new AnalyticsAttributes.CurrencyTypeReceived(gameCurrencyType),
				new AnalyticsAttributes.CurrencyReceived(gameCurrencyEarned),
				AnalyticsAttributes.PlayerLevel.CurrentLevel,
				AnalyticsAttributes.CampaignProgress.CurrentProgress,
				AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
				AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,
				AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime,
				true));
			
		}

		// Sent for every outcome, with the return code carried as the verification status.
		AnalyticsAttributes.VerificationStatus status = new AnalyticsAttributes.VerificationStatus(returnCode);

		
		AnalyticsSubmitter.Instance.Submit( new ReceiptServerResponseAnalyticsEvent(
			AnalyticsAttributes.SessionID.CurrentID,
			new AnalyticsAttributes.StoreProductId(productId),
			AnalyticsAttributes.RealWorldCurrencyUsed.LocalCurrency,
			new AnalyticsAttributes.RealWorldCurrencySpent((double)localCurrencySpent),
			AnalyticsAttributes.TimeOfDay.CurrentLocalTime,
			status,
			new AnalyticsAttributes.CurrencyTypeReceived(gameCurrencyType),
			new AnalyticsAttributes.CurrencyReceived(gameCurrencyEarned),
			AnalyticsAttributes.PlayerLevel.CurrentLevel,
			AnalyticsAttributes.CampaignProgress.CurrentProgress,
			AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
			AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,
			AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime));
		
		CustomisationPlayer mPlayerCustomisation = CustomisationPlayer.GetPersistentInstance();
		
		if(mPlayerCustomisation != null)
		{
			// Verified raises the valid count and InvalidReceipt the invalid count. No response,
			// FailedToContactPlatformReceiptServer, InvalidRequest, UnrecognisedResponse and None
			// raise the failed count. TestReceipt and any other code leave all three unchanged.
			if(returnCode == ReceiptVerifyReturnCode.ReceiptVerified)
				mPlayerCustomisation.IncreaseValidReceipts();
			
			if(returnCode == ReceiptVerifyReturnCode.InvalidReceipt)
				mPlayerCustomisation.IncreaseInvalidReceipts();
			else if(!gotResponseFromServer ||
				    returnCode == ReceiptVerifyReturnCode.FailedToContactPlatformReceiptServer ||
				    returnCode == ReceiptVerifyReturnCode.InvalidRequest ||
				    returnCode == ReceiptVerifyReturnCode.UnrecognisedResponse ||
				    returnCode == ReceiptVerifyReturnCode.None)
				mPlayerCustomisation.IncreaseFailedReceipts();
			
			// Sends the running totals after each update, not just this result.
			AnalyticsSubmitter.Instance.Submit(new IAPUserUpdateAnalyticsEvent(
												new AnalyticsAttributes.ReceiptVerifyInvalids(mPlayerCustomisation.InvalidReceipts),
					                            new AnalyticsAttributes.ReceiptVerifyValids(mPlayerCustomisation.ValidReceipts),
					                            new AnalyticsAttributes.ReceiptVerifyFails(mPlayerCustomisation.FailedReceipts)));
		}
	}
}
