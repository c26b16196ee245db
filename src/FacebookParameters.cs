/// <summary>
/// Facebook parameters.
/// </summary>
public static class FacebookParameters
{
	/// <summary>
	/// The application identifier for Facebook. This does not change between live/stag, as it's on Facebook's end.
	/// Production/Staging versions are however differentiated with a different app entirely.
	/// </summary>
	public const string AppId = "YOUR_FACEBOOK_APP_ID";
}
