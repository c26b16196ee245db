using UnityEngine;

/// <summary>
/// Stores a character name for in-game use and a quality-dependent name for the front end.
/// </summary>
public class CustomCharacterName : ScriptableObject {
	[SerializeField] private string inGameCharacterName = "sk_HeavyHero_ingame";
	[SerializeField] private DeviceString[] deviceSpecificFrondEndCharacterName;

	public string GetFrontendCharacterName() {
		// Entries are tried in array order; the first one that passes the quality check and has a
		// non-empty string wins, otherwise the result is empty.
		foreach (DeviceString entry in deviceSpecificFrondEndCharacterName) {
			if (NTExtensions.AtLeastQualityLevel(entry.quality) && !string.IsNullOrEmpty(entry.str)) {
				return entry.str;
			}
		}
		return string.Empty;
	}

	public string GetInGameCharacterName()
	{
		return inGameCharacterName;
	}
}
