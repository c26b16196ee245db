// Stands in for Prime31's Etcetera plugin for Android (EtceteraAndroid): this host has no SMS or mail composer,
// so SMS is reported unavailable and a composer, review prompt or web view request is only logged.
using UnityEngine;

public static class EtceteraAndroid
{
	public static bool isSMSComposerAvailable() { return false; }

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
	{
		Debug.Log("EtceteraAndroid stand-in: email composer \"" + subject + "\"");
	}

	public static void showSMSComposer(string body)
	{
		Debug.Log("EtceteraAndroid stand-in: SMS composer");
	}

	/// <summary>No one answers the review prompt here: EtceteraAndroidManager raises nothing.</summary>
	public static void askForReviewNow(string title, string message, bool isAmazonAppStore)
	{
		Debug.Log("EtceteraAndroid stand-in: review prompt \"" + title + "\"");
	}

	public static void showCustomWebView(string url, bool disableTitle, bool disableBackButton)
	{
		Debug.Log("EtceteraAndroid stand-in: web view " + url);
	}
}
