using UnityEngine;

/// <summary>
/// The invite integration for this platform, created on first use: Android's composers, else one that offers
/// nothing.
/// </summary>
public static class InviteFriendProxy
{
	private static IInviteFriendIntegration instance;

	public static IInviteFriendIntegration Instance
	{
		get
		{
			if (instance == null)
			{
				instance = Application.platform == RuntimePlatform.Android
					? (IInviteFriendIntegration)new InviteFriendIntegrationAndroid()
					: new InviteFriendIntegrationDefault();
			}
			return instance;
		}
	}
}
