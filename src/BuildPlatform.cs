/// <summary>
/// Identifies the current platform of the app.
///
/// This is used for defining instances of IBuildPlatformIntegration.
///
/// The values match up to what is defined for Application.platform in Unity at
/// http://docs.unity3d.com/ScriptReference/RuntimePlatform.html.
/// </summary>
public enum BuildPlatform
{
	/// <summary>
	/// Matches up to web player, as well as native for editor.
	/// At the time of writing, became obsolete in Unity 5.4, and removed in Unity 2017.3.
	/// </summary>
	WebPlayer = 0,

	/// <summary>
	/// Just used for any OSX or Windows builds.
	/// </summary>
	Standalones,

	/// <summary>
	/// Used by iOS.
	/// </summary>
	IOS,

	/// <summary>
	/// Used by Android.
	/// </summary>
	Android,

	/// <summary>
	/// Used by Windows Phone 8.
	/// </summary>
	WP8
}
