using System;

/// <summary>
/// Loads one friend's progress into the item and reports it through the callback.
/// </summary>
public interface ProgressLoaderInterface
{
	void LoadProgress(ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer, FriendProgressItem friend, Action<FriendProgressItem, bool> completeCallback);
}
