using UnityEngine;

/// <summary>
/// Asset naming the player's character setup: its default configuration (loadout).
/// </summary>
public class CharacterNameContainer : ScriptableObject
{
	public DefaultPlayerConfiguration defaultPlayerConfiguration;

	public DefaultPlayerConfiguration GetDefaultPlayerConfiguration()
	{
		return defaultPlayerConfiguration;
	}
}
