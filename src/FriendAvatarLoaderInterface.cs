using System;

/// <summary>
/// Friend loader interfaceused to get an object to load already loaded
/// friend avatars in the background.
/// </summary>
public interface FriendAvatarLoaderInterface
{
	/// <summary>
	/// Attempts to load a friend avatar if it hasn't been yet.
	/// </summary>
	/// <param name="item">Friend progress item to load.</param>
	void LoadAvatarImage(FriendProgressItem item);

	/// <summary>
	/// Sets the optional update callback for when images are loaded.
	/// </summary>
	/// <param name="callback">Callback.</param>
	void SetUpdateCallback(Action<FriendProgressItem> callback);
}
