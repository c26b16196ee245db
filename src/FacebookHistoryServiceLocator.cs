using UnityEngine;

/// <summary>
/// Finds the player's Facebook login history container, or null when none has been created.
/// </summary>
public static class FacebookHistoryServiceLocator
{
	public static PlayerFacebookStateContainer GetFacebookStateContainer()
	{
		return Object.FindObjectOfType(typeof(PlayerFacebookStateContainer)) as PlayerFacebookStateContainer;
	}
}
