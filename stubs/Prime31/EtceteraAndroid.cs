// Stands in for Prime31's Etcetera plugin for Android (EtceteraAndroid): this host has no SMS or mail composer,
// so SMS is reported unavailable and a composer request is only logged.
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
}
