/*
 * Publisher keys and addresses are read from a settings asset in Resources on every getter call;
 * without the asset, an empty instance stands in, so strings come back null and the game id zero.
 * GetAmazonUrl completes relative cloud-progress addresses.
 */
using UnityEngine;

/// <summary>
/// The publisher's keys and addresses for this build, read from the settings asset Resources/BuildPublisherSettings.
/// </summary>
public class BuildPublisherSettings : ScriptableObject
{
	public int SwrveGameId;
	public string SwrveApiKey;
	public string PopTheOfferAndroidStore;
	public string GooglePlayDownloaderKey;
	public string FacebookAppId;
	public string FacebookAppIdProd;
	public string FacebookAppNamespace;
	// Prefixed to a cloud-progress address that has no host of its own.
	public string AmazonBaseUrl;

	static BuildPublisherSettings Settings
	{
		get
		{
			// Each access loads the asset again, with no cached copy kept between calls.
			BuildPublisherSettings settings = Resources.Load("BuildPublisherSettings", typeof(BuildPublisherSettings)) as BuildPublisherSettings;
			return settings != null ? settings : CreateInstance<BuildPublisherSettings>();
		}
	}

	public static void GetSwrveKey(out int gameId, out string apiKey)
	{
		BuildPublisherSettings s = Settings;
		gameId = s.SwrveGameId;
		apiKey = s.SwrveApiKey;
	}

	public static string GetPopTheOfferAndroidStore() { return Settings.PopTheOfferAndroidStore; }
	public static string GetGooglePlayDownloaderKey() { return Settings.GooglePlayDownloaderKey; }
	public static string GetFacebookAppId(bool isProd) { return isProd ? Settings.FacebookAppIdProd : Settings.FacebookAppId; }
	public static string GetFacebookAppNamespace() { return Settings.FacebookAppNamespace; }

	public static string GetAmazonUrl(string url)
	{
		// Null, empty, or any address containing "://" returns unchanged; "save/p1" becomes
		// AmazonBaseUrl followed by "save/p1".
		if (string.IsNullOrEmpty(url) || url.Contains("://")) return url;
		return Settings.AmazonBaseUrl + url;
	}
}
