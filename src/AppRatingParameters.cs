/// <summary>
/// These are constants, so callers compile the values in and must be rebuilt when they change.
/// </summary>
public static class AppRatingParameters
{
	/// <summary>
	/// The it unes app identifier.
	/// </summary>
	public const string ITunesAppId = "YOUR_ITUNES_APP_ID";

	/// <summary>
	/// The android is amazon app store.
	/// </summary>
	public const bool AndroidIsAmazonAppStore = false;
}
