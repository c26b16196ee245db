using System;

/// <summary>
/// Used to find sublist items that are friends.
/// </summary>
public interface FriendLoaderInterface
{
	/// <summary>
	/// Starts the background loading process.
	/// </summary>
	/// <param name="inFriendLoaded">Evoked when a friend is found. Optional.</param>
	/// <param name="inProgressComplete">Evoked when progress has completed. Optional.</param>
	void StartBackgroundLoading(
		Action<FriendProgressItem> inFriendLoaded,
		Action inProgressComplete);

	/// <summary>
	/// Stops the background loading.
	/// </summary>
	void StopBackgroundLoading();
}
